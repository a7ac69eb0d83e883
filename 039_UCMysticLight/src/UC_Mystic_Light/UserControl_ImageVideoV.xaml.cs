/*
 * Builds one tile of a picture picker for a display panel and handles the user's clicks on it. The
 * constructor chooses a layout from Type ("Image" or "Banner") and then fills the tile from Index:
 * 0 loads nothing, 1 to 6 load fixed files under the ProgramData folder, and any higher index
 * loads the user file at FilePath, with AVI files in Image tiles shown in a video element.
 * Checking the tile's radio frame unchecks its siblings in the panel's wrap panel and passes the
 * choice to MainData.Panel_OLED3. Right-clicking a non-default tile opens a delete popup.
 * Button_Style is a button whose caption and two background images are resolved from resources
 * named after an EnumStyle value.
 */
using CommonAPI;
using Microsoft.Win32;
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace UC_Mystic_Light
{
    public partial class UserControl_ImageVideoV : UserControl
    {
        /// <summary>
        /// Chooses both the layout and the panel calls: only "Image" and "Banner" are handled, and
        /// any other value leaves the tile with the base layout and no picture.
        /// </summary>
        public string Type = "";
        /// <summary>
        /// Used both to pick the picture source and as this tile's position in the wrap panel's
        /// Children. RdbFrame_Checked reads Children[Index], so Index must match the tile's real
        /// position.
        /// </summary>
        public int Index;
        /// <summary>
        /// Default tiles ignore right-click, so only non-default tiles can reach the delete popup.
        /// </summary>
        public bool IsDefault = true;
        /// <summary>
        /// An add tile shows only the add button and its backing rectangle. Its picture and radio
        /// frame are hidden.
        /// </summary>
        public bool IsAdd;

        /// <summary>
        /// Only read for indices above 6, where it is loaded when the file exists. It is also
        /// forwarded to the panel and the delete button.
        /// </summary>
        public string FilePath = "";
        /// <summary>
        /// "GIF" and "AVI" are shown as-is in the extension label. For Image tiles, "AVI" also
        /// switches loading to the video element.
        /// </summary>
        public string FileFormat = "";

        /// <summary>
        /// Re-entry guard for RdbFrame_Checked. Setting IsChecked on this tile's own frame inside
        /// the handler would otherwise raise the handler again.
        /// </summary>
        bool bCheckedEvent = true;

        #region MyRegion UserControl 初始化
        public UserControl_ImageVideoV(int _Index, string _Type, bool _IsAdd, bool _IsDefault, string _FileFormat = "", string _FilePath = "")
        {
            InitializeComponent();

            Index = _Index;
            Type = _Type;
            IsAdd = _IsAdd;
            IsDefault = _IsDefault;
            FilePath = _FilePath;
            FileFormat = _FileFormat;

            // Any format other than "GIF" or "AVI", including the empty default, is labelled
            // "BMP/JPG".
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

            ImgView.Visibility = IsAdd ? Visibility.Collapsed : Visibility.Visible;
            rdbFrame.Visibility = IsAdd ? Visibility.Collapsed : Visibility.Visible;

            ButtonAdd.Visibility = IsAdd ? Visibility.Visible : Visibility.Collapsed;
            rectBack.Visibility = IsAdd ? Visibility.Visible : Visibility.Collapsed;

            // The video element starts hidden in every case. Only the AVI branch below makes it
            // visible.
            VideoView.Visibility = Visibility.Collapsed;

            switch (Type)
            {
                case "Image":
                    switch (Index)
                    {
                        // Index 0 gets no picture here. RdbFrame_Checked likewise does nothing for
                        // it beyond recording the index.
                        case 0:
                            break;
                        case 1:
                            try
                            {
                                BitmapImage source1 = new BitmapImage();
                                source1.BeginInit();
                                // OnLoad decodes the whole file during EndInit, so the image does
                                // not depend on the file after construction.
                                source1.CacheOption = BitmapCacheOption.OnLoad;
                                // The base folder and subfolder are joined by plain concatenation,
                                // so Path_ProgramData must end with a separator for the path to be
                                // valid. A bad or relative path makes the Uri throw, and the catch
                                // below logs it.
                                source1.UriSource = new Uri(Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\OLED 3\Gif\Image\", "coreliquid_s_defaultgif_v_02.gif"));
                                source1.EndInit();
                                ImgView.Source = source1;
                            }
                            catch (Exception msg2)
                            {
                                MainData.LogMessage.WriteErrLog("UserControl_ImageVideoV Ex: " + msg2.ToString());
                            }
                            break;
                        case 2:
                            try
                            {
                                BitmapImage source2 = new BitmapImage();
                                source2.BeginInit();
                                source2.CacheOption = BitmapCacheOption.OnLoad;
                                source2.UriSource = new Uri(Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\OLED 3\Gif\Image\", "coreliquid_s_defaultgif_v_01.gif"));
                                source2.EndInit();
                                ImgView.Source = source2;
                            }
                            catch (Exception msg2)
                            {
                                MainData.LogMessage.WriteErrLog("UserControl_ImageVideoV Ex: " + msg2.ToString());
                            }
                            break;
                        case 3:
                            try
                            {
                                BitmapImage source3 = new BitmapImage();
                                source3.BeginInit();
                                source3.CacheOption = BitmapCacheOption.OnLoad;
                                source3.UriSource = new Uri(Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\OLED 3\Gif\Image\", "img_coreliquid_s_gif_default1_v.png"));
                                source3.EndInit();
                                ImgView.Source = source3;
                            }
                            catch (Exception msg2)
                            {
                                MainData.LogMessage.WriteErrLog("UserControl_ImageVideoV Ex: " + msg2.ToString());
                            }
                            break;
                        case 4:
                            try
                            {
                                BitmapImage source4 = new BitmapImage();
                                source4.BeginInit();
                                source4.CacheOption = BitmapCacheOption.OnLoad;
                                source4.UriSource = new Uri(Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\OLED 3\Gif\Image\", "img_coreliquid_s_gif_default2_v.png"));
                                source4.EndInit();
                                ImgView.Source = source4;
                            }
                            catch (Exception msg2)
                            {
                                MainData.LogMessage.WriteErrLog("UserControl_ImageVideoV Ex: " + msg2.ToString());
                            }
                            break;
                        case 5:
                            try
                            {
                                BitmapImage source5 = new BitmapImage();
                                source5.BeginInit();
                                source5.CacheOption = BitmapCacheOption.OnLoad;
                                source5.UriSource = new Uri(Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\OLED 3\Gif\Image\", "coreliquid_s_defaultimg_v_01.png"));
                                source5.EndInit();
                                ImgView.Source = source5;
                            }
                            catch (Exception msg2)
                            {
                                MainData.LogMessage.WriteErrLog("UserControl_ImageVideoV Ex: " + msg2.ToString());
                            }
                            break;
                        case 6:
                            try
                            {
                                BitmapImage source6 = new BitmapImage();
                                source6.BeginInit();
                                source6.CacheOption = BitmapCacheOption.OnLoad;
                                source6.UriSource = new Uri(Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\OLED 3\Gif\Image\", "coreliquid_s_defaultimg_v_02.png"));
                                source6.EndInit();
                                ImgView.Source = source6;
                            }
                            catch (Exception msg2)
                            {
                                MainData.LogMessage.WriteErrLog("UserControl_ImageVideoV Ex: " + msg2.ToString());
                            }
                            break;
                        // Indices above 6 are user files. A missing file leaves the tile empty,
                        // and nothing is logged.
                        default:
                            if (File.Exists(FilePath))
                            {
                                if (FileFormat == "AVI")
                                {
                                    // The picture element is hidden so that only the video shows.
                                    ImgView.Visibility = Visibility.Collapsed;
                                    VideoView.Visibility = Visibility.Visible;
                                    // Close releases any media already held before the new source
                                    // is set.
                                    VideoView.Close();
                                    VideoView.Source = new Uri(FilePath);
                                    // Plays for about 10 ms while blocking the UI thread, then
                                    // pauses, so the tile holds a paused video rather than a
                                    // running one.
                                    VideoView.Play();
                                    System.Threading.Thread.Sleep(10);
                                    VideoView.Pause();

                                    // Leaves the inner switch, so an AVI file is never also
                                    // decoded as a bitmap.
                                    break;
                                }

                                // Like the built-in cases, a failure to open or decode the file
                                // is logged, and the tile is still built without a picture.
                                try
                                {
                                    using (FileStream fileStream = new FileStream(FilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                                    {
                                        BitmapImage bitmapImage = new BitmapImage();
                                        bitmapImage.BeginInit();
                                        bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                                        // With OnLoad the stream is read fully during EndInit, so
                                        // the image stays usable after the using block disposes
                                        // the stream.
                                        bitmapImage.StreamSource = fileStream;
                                        bitmapImage.EndInit();
                                        ImgView.Source = bitmapImage;
                                        fileStream.Close();
                                    }
                                }
                                catch (Exception msg2)
                                {
                                    MainData.LogMessage.WriteErrLog("UserControl_ImageVideoV Ex: " + msg2.ToString());
                                }
                            }
                            break;
                    }

                    break;
                case "Banner":
                    // Banner tiles are wider. Every element is moved 45 right and 20 down, and the
                    // extension label sits at a top of 175, below the picture.
                    Width = 216;
                    ButtonAdd.Margin = new Thickness(45, 20, 0, 0);
                    ImgView.Margin = new Thickness(45, 20, 0, 0);
                    rdbFrame.Margin = new Thickness(45, 20, 0, 0);
                    rectBack.Margin = new Thickness(45, 20, 0, 0);
                    FileEXT.Margin = new Thickness(45, 175, 0, 0);

                    switch (Index)
                    {
                        case 0:
                            break;
                        case 1:
                            try
                            {
                                BitmapImage source1 = new BitmapImage();
                                source1.BeginInit();
                                source1.CacheOption = BitmapCacheOption.OnLoad;
                                source1.UriSource = new Uri(Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\OLED 3\Gif\Banner\", "coreliquid_s_bannerimg_v_01.png"));
                                source1.EndInit();
                                ImgView.Source = source1;
                            }
                            catch (Exception msg2)
                            {
                                MainData.LogMessage.WriteErrLog("UserControl_ImageVideoV Ex: " + msg2.ToString());
                            }
                            break;
                        case 2:
                            try
                            {
                                BitmapImage source2 = new BitmapImage();
                                source2.BeginInit();
                                source2.CacheOption = BitmapCacheOption.OnLoad;
                                source2.UriSource = new Uri(Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\OLED 3\Gif\Banner\", "coreliquid_s_bannerimg_v_02.png"));
                                source2.EndInit();
                                ImgView.Source = source2;
                            }
                            catch (Exception msg2)
                            {
                                MainData.LogMessage.WriteErrLog("UserControl_ImageVideoV Ex: " + msg2.ToString());
                            }
                            break;
                        case 3:
                            try
                            {
                                BitmapImage source3 = new BitmapImage();
                                source3.BeginInit();
                                source3.CacheOption = BitmapCacheOption.OnLoad;
                                source3.UriSource = new Uri(Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\OLED 3\Gif\Banner\", "coreliquid_s_bannerimg_v_03.png"));
                                source3.EndInit();
                                ImgView.Source = source3;
                            }
                            catch (Exception msg2)
                            {
                                MainData.LogMessage.WriteErrLog("UserControl_ImageVideoV Ex: " + msg2.ToString());
                            }
                            break;
                        case 4:
                            try
                            {
                                BitmapImage source4 = new BitmapImage();
                                source4.BeginInit();
                                source4.CacheOption = BitmapCacheOption.OnLoad;
                                source4.UriSource = new Uri(Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\OLED 3\Gif\Banner\", "img_coreliquid_s_bannergif_default1_v.png"));
                                source4.EndInit();
                                ImgView.Source = source4;
                            }
                            catch (Exception msg2)
                            {
                                MainData.LogMessage.WriteErrLog("UserControl_ImageVideoV Ex: " + msg2.ToString());
                            }
                            break;
                        case 5:
                            try
                            {
                                BitmapImage source5 = new BitmapImage();
                                source5.BeginInit();
                                source5.CacheOption = BitmapCacheOption.OnLoad;
                                source5.UriSource = new Uri(Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\OLED 3\Gif\Banner\", "img_coreliquid_s_bannergif_default2_v.png"));
                                source5.EndInit();
                                ImgView.Source = source5;
                            }
                            catch (Exception msg2)
                            {
                                MainData.LogMessage.WriteErrLog("UserControl_ImageVideoV Ex: " + msg2.ToString());
                            }
                            break;
                        case 6:
                            try
                            {
                                BitmapImage source6 = new BitmapImage();
                                source6.BeginInit();
                                source6.CacheOption = BitmapCacheOption.OnLoad;
                                source6.UriSource = new Uri(Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\OLED 3\Gif\Banner\", "img_coreliquid_s_bannergif_default3_v.png"));
                                source6.EndInit();
                                ImgView.Source = source6;
                            }
                            catch (Exception msg2)
                            {
                                MainData.LogMessage.WriteErrLog("UserControl_ImageVideoV Ex: " + msg2.ToString());
                            }
                            break;
                        // Unlike Image tiles, Banner tiles have no AVI branch, so every existing
                        // user file is decoded as a bitmap.
                        default:
                            if (File.Exists(FilePath))
                            {
                                try
                                {
                                    using (FileStream fileStream = new FileStream(FilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                                    {
                                        BitmapImage bitmapImage = new BitmapImage();
                                        bitmapImage.BeginInit();
                                        bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                                        bitmapImage.StreamSource = fileStream;
                                        bitmapImage.EndInit();
                                        ImgView.Source = bitmapImage;
                                        fileStream.Close();
                                    }
                                }
                                catch (Exception msg2)
                                {
                                    MainData.LogMessage.WriteErrLog("UserControl_ImageVideoV Ex: " + msg2.ToString());
                                }
                            }
                            break;
                    }
                    break;
            }
        }
        #endregion 끝.

        #region MyRegion UserControl 이벤트
        /// <summary>
        /// The add tile does no file handling of its own. It asks the panel to run its image or
        /// banner file check, always tagged "V".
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
            // While the flag is false, Checked events raised by the handler's own IsChecked
            // changes return at once. The flag is restored at the end.
            if (bCheckedEvent)
            {
                bCheckedEvent = false;
                switch (Type)
                {
                    case "Image":
                        // The loop starts at 1, so the child at position 0 is never unchecked.
                        // Each child from 1 up must be a UserControl_ImageVideoV, or the cast
                        // yields null and the access throws.
                        for (int i = 1; i < MainData.Panel_OLED3.WrapPanelImgV.Children.Count; i++)
                            (MainData.Panel_OLED3.WrapPanelImgV.Children[i] as UserControl_ImageVideoV).rdbFrame.IsChecked = false;

                        (MainData.Panel_OLED3.WrapPanelImgV.Children[Index] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;

                        // The chosen index is stored on the panel before the panel is asked to
                        // show it.
                        MainData.Panel_OLED3.CurrentGifIndex = Index;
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
                                // All six built-in pictures go through one panel call, which reads
                                // the stored index to pick among them.
                                MainData.Panel_OLED3.ShowDefaultImage();
                                break;
                            default:
                                // User pictures pass their own format and path, so the panel can
                                // show AVI or image files.
                                MainData.Panel_OLED3.ShowUserImage("V", Index, FileFormat, FilePath);
                                break;
                        }
                        break;
                    case "Banner":
                        // Same sweep as the Image case, run over the banner wrap panel, with the
                        // same rule that each child from 1 up must be this control type.
                        for (int i = 1; i < MainData.Panel_OLED3.WrapPanelBannerV.Children.Count; i++)
                            (MainData.Panel_OLED3.WrapPanelBannerV.Children[i] as UserControl_ImageVideoV).rdbFrame.IsChecked = false;

                        (MainData.Panel_OLED3.WrapPanelBannerV.Children[Index] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;

                        // Stored before ShowDefaultBanner, which receives no index of its own.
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
                bCheckedEvent = true;
            }
        }

        private void RdbFrame_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (IsDefault)
                return;

            // Tiles whose Index leaves 5 when divided by 6 (5, 11, 17, …) open the popup 287 units
            // to the left instead of at its default offset.
            if (Index % 6 == 5)
                popDelete.HorizontalOffset = -287;

            // The delete button receives the tile's type, the "V" tag, the index and the path
            // before the popup opens, so it knows which entry to remove.
            btnDelete.SetPara(Type, "V", Index, FilePath);
            popDelete.IsOpen = true;
        }

        /// <summary>
        /// Public so that code outside the tile can close its delete popup.
        /// </summary>
        public void CloseDeleteBtn()
        {
            popDelete.IsOpen = false;
        }

        private void RdbFrame_MouseEnter(object sender, MouseEventArgs e)
        {
            // The extension label is shown only while the pointer is over the radio frame.
            FileEXT.Visibility = Visibility.Visible;
        }

        private void RdbFrame_MouseLeave(object sender, MouseEventArgs e)
        {
            FileEXT.Visibility = Visibility.Collapsed;
        }
        #endregion 끝.
    }

    public partial class Button_Style : Button
    {
        /// <summary>
        /// Its name selects the caption and image resources in both the constructor and
        /// Button_Loaded.
        /// </summary>
        public EnumStyle EnumStyle_Button;

        /// <summary>
        /// The property is registered under the name "ImageSource_UserControl" so that XAML
        /// bindings can find it. The wrapper below only gets and sets that value.
        /// </summary>
        private static readonly DependencyProperty ImageSource_UserControl_Property = DependencyProperty.Register("ImageSource_UserControl", typeof(ImageSource), typeof(Button_Style));
        private ImageSource ImageSource_UserControl
        {
            get
            {
                return (ImageSource)GetValue(ImageSource_UserControl_Property);
            }
            set
            {
                SetValue(ImageSource_UserControl_Property, value);
            }
        }

        /// <summary>
        /// Holds the background image for the pressed state, found by the "_down" resource key.
        /// </summary>
        private static readonly DependencyProperty ImageSource_UserControl_Down_Property = DependencyProperty.Register("ImageSource_UserControl_Down", typeof(ImageSource), typeof(Button_Style));
        private ImageSource ImageSource_UserControl_Down
        {
            get
            {
                return (ImageSource)GetValue(ImageSource_UserControl_Down_Property);
            }
            set
            {
                SetValue(ImageSource_UserControl_Down_Property, value);
            }
        }

        public Button_Style(EnumStyle enumStyle)
        {
            InitializeComponent();

            try
            {
                // With the button as its own DataContext, template bindings can reach the two
                // image properties.
                DataContext = this;

                EnumStyle_Button = enumStyle;
                // TryFindResource returns null for a missing key, and the "as" cast gives null for
                // a resource of another type, so a missing caption leaves Content empty instead of
                // throwing.
                Content = TryFindResource("StringStyle" + enumStyle.ToString()) as string;

                #region MyRegion 背景样式
                try
                {
                    // Keys are built as "PNG_PerKey_Basic_" + lower-case enum name + "_default" or
                    // "_down". For a value named Abc, that gives "PNG_PerKey_Basic_abc_default".
                    ImageSource_UserControl = TryFindResource("PNG_PerKey_Basic_" + enumStyle.ToString().ToLower() + "_default") as BitmapImage;
                    ImageSource_UserControl_Down = TryFindResource("PNG_PerKey_Basic_" + enumStyle.ToString().ToLower() + "_down") as BitmapImage;
                }
                catch (Exception msg)
                {
                    // Inside a constructor, GetCurrentMethod().Name is ".ctor", so the log shows
                    // that name.
                    DataCenter.Log_Writer.WriteErrLog(MethodBase.GetCurrentMethod().Name + " Image Init Error : " + msg.ToString());
                }
                #endregion 끝.
            }
            catch (Exception msg)
            {
                DataCenter.Log_Writer.WriteErrLog(MethodBase.GetCurrentMethod().Name + "Init Error : " + msg.ToString());
            }
        }

        /// <summary>
        /// Repeats the constructor's lookups once the button is in the element tree, where
        /// resources defined by its ancestors can be resolved. This replaces any nulls from the
        /// earlier lookup.
        /// </summary>
        private void Button_Loaded(object sender, RoutedEventArgs e)
        {
            Content = TryFindResource("StringStyle" + EnumStyle_Button.ToString()) as string;

            ImageSource_UserControl = TryFindResource("PNG_PerKey_Basic_" + EnumStyle_Button.ToString().ToLower() + "_default") as BitmapImage;
            ImageSource_UserControl_Down = TryFindResource("PNG_PerKey_Basic_" + EnumStyle_Button.ToString().ToLower() + "_down") as BitmapImage;
        }
    }
}
