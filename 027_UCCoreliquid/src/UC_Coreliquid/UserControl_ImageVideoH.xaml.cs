/*
 * Builds one horizontal ("H") thumbnail slot in an Image or Banner picture list and handles clicks
 * on it. The constructor chooses a layout from IsAdd and Type and then fills the thumbnail. Index
 * 0 shows nothing, indices 1 to 6 load built-in pack resources from one of two sets chosen by
 * DataCenter.bDseries, and any other index loads the user file at FilePath. The add button passes
 * the request to the main window's file check. Checking the radio frame unchecks the other slots
 * in the main window's matching WrapPanel and asks the main window to display the chosen picture,
 * and a right click opens a delete popup on slots that are not defaults. Selection finds a slot by
 * using Index as its position among the panel's children, so the two must agree.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.IO;

namespace UC_Coreliquid
{
    /// <summary>
    /// UserControl_ImageVideoH.xaml 的互動邏輯
    /// </summary>
    public partial class UserControl_ImageVideoH : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Slot position. It picks the built-in picture for values 1 to 6, marks a user file for
        /// any other nonzero value, and serves as the child index into the main window's WrapPanel
        /// when this slot is selected.
        /// </summary>
        public int Index = 0;
        /// <summary>
        /// Every branch here compares against "Image" or "Banner". Any other value loads no
        /// picture, and the add button and radio frame then trigger nothing.
        /// </summary>
        public string Type = "";
        /// <summary>
        /// When true, right-clicking the frame returns before the delete popup is prepared or
        /// opened.
        /// </summary>
        public bool IsDefault = true;
        /// <summary>
        /// True turns the slot into an add button: the picture and radio frame are collapsed, and
        /// the add button and its backing rectangle are shown.
        /// </summary>
        public bool IsAdd = false;
        /// <summary>
        /// Path of the user file. It is read only for user indices and is passed unchanged to
        /// ShowUserImage, ShowUserBanner and the delete button.
        /// </summary>
        public string FilePath = "";
        /// <summary>
        /// Format tag, compared case-sensitively with "GIF" and "MP4". "MP4" switches Image slots
        /// to the video view, and any other value is decoded as a bitmap.
        /// </summary>
        public string FileFormat = "";
        /// <summary>
        /// Re-entry guard for RdbFrame_Checked, true while no selection is in progress. The handler
        /// unchecks and then re-checks this slot's own frame, which raises Checked again, and this
        /// flag makes that nested call return at once.
        /// </summary>
        private bool bCheckedEvent = true;
        /// <summary>
        /// The arguments are copied into the fields before any branching because every later step
        /// reads the fields, not the parameters.
        /// </summary>
        public UserControl_ImageVideoH(int _Index, string _Type, bool _IsAdd, bool _IsDefault, string _FileFormat = "", string _FilePath = "")
        {
            this.InitializeComponent();
            Index = _Index;
            Type = _Type;
            IsAdd = _IsAdd;
            IsDefault = _IsDefault;
            FilePath = _FilePath;
            FileFormat = _FileFormat;
            // The label shows "GIF" and "MP4" as given. Anything else shows "BMP/JPG", including
            // the empty default and lower-case "gif".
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

            // Add slots and picture slots show complementary sets of controls. The picture loading
            // further down does not check IsAdd.
            if (IsAdd)
            {
                ImgView.Visibility = System.Windows.Visibility.Collapsed;
                rdbFrame.Visibility = System.Windows.Visibility.Collapsed;
                ButtonAdd.Visibility = System.Windows.Visibility.Visible;
                rectBack.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                ImgView.Visibility = System.Windows.Visibility.Visible;
                rdbFrame.Visibility = System.Windows.Visibility.Visible;
                ButtonAdd.Visibility = System.Windows.Visibility.Collapsed;
                rectBack.Visibility = System.Windows.Visibility.Collapsed;
            }
            // The video view starts hidden, and only the MP4 branch of an Image slot makes it
            // visible.
            VideoView.Visibility = System.Windows.Visibility.Collapsed;
            // DataCenter.bDseries decides which set of resource names indices 1 to 6 load from.
            // The user-file branches of both sets are handled the same way.
            if (DataCenter.bDseries)
            {
                switch (Type)
                {
                    case "Image":
                        switch (Index)
                        {
                            // Index 0 loads nothing, so ImgView keeps no source.
                            case 0:
                                break;
                            case 1:
                                // Built-in pictures are pack URIs into this assembly's resources,
                                // under a folder named "Images" with MainData.sS_SP appended to
                                // it.
                                ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/img_coreliquid_d_mp4_01_h.png"));
                                break;
                            case 2:
                                ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/img_coreliquid_d_mp4_02_h.png   "));
                                break;
                            case 3:
                                ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/img_coreliquid_d_gif_01_h.png"));
                                break;
                            case 4:
                                ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/img_coreliquid_d_gif_02_h.png"));
                                break;
                            case 5:
                                ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_d_defaultimg_h_02.png"));
                                break;
                            case 6:
                                ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_d_defaultimg_h_01.png"));
                                break;
                            default:
                                // A missing file is skipped without any message, which leaves the
                                // slot blank. A file that exists but fails to open or decode is
                                // caught and only logged.
                                if (File.Exists(FilePath))
                                {
                                    try
                                    {
                                        // MP4 hides the image view and shows the video view in its
                                        // place.
                                        if (FileFormat == "MP4")
                                        {
                                            ImgView.Visibility = System.Windows.Visibility.Collapsed;
                                            VideoView.Visibility = System.Windows.Visibility.Visible;
                                            // Close releases any media already in the element
                                            // before the new source is set. Play, a 10 ms sleep on
                                            // the calling thread and then Pause leave the element
                                            // paused rather than playing.
                                            VideoView.Close();
                                            VideoView.Source = new Uri(FilePath);
                                            VideoView.Play();
                                            System.Threading.Thread.Sleep(10);
                                            VideoView.Pause();
                                        }
                                        else
                                        {
                                            // The stream is opened read-only and disposed when the
                                            // using block ends. OnLoad makes EndInit read the
                                            // whole image up front, so the bitmap stays usable
                                            // after the stream closes and the file is not held
                                            // open.
                                            using (FileStream fs = new FileStream(FilePath, FileMode.Open, FileAccess.Read))
                                            {
                                                BitmapImage bitm = new BitmapImage();
                                                bitm.BeginInit();
                                                bitm.CacheOption = BitmapCacheOption.OnLoad;
                                                bitm.StreamSource = fs;
                                                bitm.EndInit();
                                                ImgView.Source = bitm;
                                            }
                                        }

                                    }
                                    catch (Exception ex)
                                    {
                                        // Failures are reported only through DataCenter.Print.
                                        // Controls changed before the exception keep their new
                                        // state, such as an already visible video view.
                                        DataCenter.Print("發生錯誤: " + ex.Message);
                                    }
                                }
                                break;
                        }
                        break;
                    case "Banner":
                        // Banner slots are 199 wide and move the add button, picture, frame and
                        // background to a top margin of 46, with the format label at 134. Both
                        // picture sets use the same values.
                        this.Width = 199d;
                        ButtonAdd.Margin = new System.Windows.Thickness(15, 46, 0, 0);
                        ImgView.Margin = new System.Windows.Thickness(15, 46, 0, 0);
                        rdbFrame.Margin = new System.Windows.Thickness(15, 46, 0, 0);
                        rectBack.Margin = new System.Windows.Thickness(15, 46, 0, 0);
                        FileEXT.Margin = new System.Windows.Thickness(15, 134, 0, 0);

                        switch (Index)
                        {
                            case 0:
                                break;
                            case 1:
                                ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/img_coreliquid_d_bannergif_01_h.png"));
                                break;
                            case 2:
                                ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/img_coreliquid_d_bannergif_02_h.png"));
                                break;
                            case 3:
                                ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/img_coreliquid_d_bannerimg_01_h.png"));
                                break;
                            case 4:
                                ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/img_coreliquid_d_bannerimg_02_h.png"));
                                break;
                            case 5:
                                ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/img_coreliquid_d_bannervideo_01_h.png"));
                                break;
                            case 6:
                                ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/img_coreliquid_d_bannervideo_02_h.png"));
                                break;
                            default:
                                // Banner user files have no video branch: every format, MP4
                                // included, goes through the bitmap decoder, and a decode failure
                                // is only logged.
                                if (File.Exists(FilePath))
                                {
                                    try
                                    {
                                        using (FileStream fs = new FileStream(FilePath, FileMode.Open, FileAccess.Read))
                                        {
                                            BitmapImage bitm = new BitmapImage();
                                            bitm.BeginInit();
                                            bitm.CacheOption = BitmapCacheOption.OnLoad;
                                            bitm.StreamSource = fs;
                                            bitm.EndInit();
                                            ImgView.Source = bitm;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        DataCenter.Print("發生錯誤: " + ex.Message);
                                    }
                                }
                                break;
                        }
                        break;
                }
            }
            else   //S Series
            {
                // Same structure as the other set but with different resource names. Here Image
                // indices 1 and 2 point at .gif resources, while the rest are .png.
                switch (Type)
                {
                    case "Image":
                        switch (Index)
                        {
                            case 0:
                                break;
                            case 1:
                                ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_s_defaultgif_h_02.gif"));
                                break;
                            case 2:
                                ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_s_defaultgif_h_01.gif"));
                                break;
                            case 3:
                                ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/img_coreliquid_s_gif_default1_h.png"));
                                break;
                            case 4:
                                ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/img_coreliquid_s_gif_default2_h.png"));
                                break;
                            case 5:
                                ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_s_defaultimg_h_01.png"));
                                break;
                            case 6:
                                ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_s_defaultimg_h_02.png"));
                                break;
                            default:
                                // Same user-file handling as the other set: MP4 goes to the video
                                // view, and any other format is decoded as a bitmap.
                                if (File.Exists(FilePath))
                                {
                                    try
                                    {
                                        if (FileFormat == "MP4")
                                        {
                                            ImgView.Visibility = System.Windows.Visibility.Collapsed;
                                            VideoView.Visibility = System.Windows.Visibility.Visible;
                                            VideoView.Close();
                                            VideoView.Source = new Uri(FilePath);
                                            VideoView.Play();
                                            System.Threading.Thread.Sleep(10);
                                            VideoView.Pause();
                                        }
                                        else
                                        {
                                            using (FileStream fs = new FileStream(FilePath, FileMode.Open, FileAccess.Read))
                                            {
                                                BitmapImage bitm = new BitmapImage();
                                                bitm.BeginInit();
                                                bitm.CacheOption = BitmapCacheOption.OnLoad;
                                                bitm.StreamSource = fs;
                                                bitm.EndInit();
                                                ImgView.Source = bitm;
                                            }
                                        }

                                    }
                                    catch (Exception ex)
                                    {
                                        DataCenter.Print("發生錯誤: " + ex.Message);
                                    }
                                }
                                break;
                        }
                        break;
                    case "Banner":
                        this.Width = 199d;
                        ButtonAdd.Margin = new System.Windows.Thickness(15, 46, 0, 0);
                        ImgView.Margin = new System.Windows.Thickness(15, 46, 0, 0);
                        rdbFrame.Margin = new System.Windows.Thickness(15, 46, 0, 0);
                        rectBack.Margin = new System.Windows.Thickness(15, 46, 0, 0);
                        FileEXT.Margin = new System.Windows.Thickness(15, 134, 0, 0);
                        switch (Index)
                        {
                            case 0:
                                break;
                            case 1:
                                ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_s_bannerimg_h_01.png"));
                                break;
                            case 2:
                                ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_s_bannerimg_h_02.png"));
                                break;
                            case 3:
                                ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/coreliquid_s_bannerimg_h_03.png"));
                                break;
                            case 4:
                                ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/img_coreliquid_s_bannergif_default1_h.png"));
                                break;
                            case 5:
                                ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/img_coreliquid_s_bannergif_default2_h.png"));
                                break;
                            case 6:
                                ImgView.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Banner/img_coreliquid_s_bannergif_default3_h.png"));
                                break;
                            default:
                                // Banner user files in this set also skip the video branch and are
                                // decoded as bitmaps.
                                if (File.Exists(FilePath))
                                {
                                    try
                                    {
                                        using (FileStream fs = new FileStream(FilePath, FileMode.Open, FileAccess.Read))
                                        {
                                            BitmapImage bitm = new BitmapImage();
                                            bitm.BeginInit();
                                            bitm.CacheOption = BitmapCacheOption.OnLoad;
                                            bitm.StreamSource = fs;
                                            bitm.EndInit();
                                            ImgView.Source = bitm;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        DataCenter.Print("發生錯誤: " + ex.Message);
                                    }
                                }
                                break;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Forwards the add request with "H" to the main window's image or banner file check,
        /// chosen by Type. Nothing happens if DataCenter.main_window_s is null or Type matches
        /// neither value.
        /// </summary>
        private void ButtonAdd_Click(object sender, RoutedEventArgs e)
        {
            switch (Type)
            {
                case "Image":
                    if (DataCenter.main_window_s != null)
                    {
                        DataCenter.main_window_s.CheckImageFiles("H");
                    }
                    break;
                case "Banner":
                    if (DataCenter.main_window_s != null)
                    {
                        DataCenter.main_window_s.CheckBannerFiles("H");
                    }
                    break;
            }
        }

        /// <summary>
        /// Makes this slot the only checked one in its panel and tells the main window what to
        /// display. Trace for an Image slot with Index 9: the guard turns false, frames from child
        /// 1 onward are unchecked, child 9 is checked again and its nested Checked call stops at
        /// the guard, CurrentGifIndex becomes 9, and the default case sets bSseries to true and
        /// calls ShowUserImage("H", 9, FileFormat, FilePath).
        /// </summary>
        private void RdbFrame_Checked(object sender, RoutedEventArgs e)
        {
            if (bCheckedEvent == true) //Avoid to redo again
            {
                // The guard is cleared before any frame changes so that Checked events raised
                // inside this block are ignored. It is set back to true only after the whole block
                // has run.
                bCheckedEvent = false;
                if (DataCenter.main_window_s != null)
                {
                    switch (Type)
                    {
                        case "Image":
                            // Frames are unchecked from position 1 upward, and then the child at
                            // this slot's Index is checked. This works only if Index equals the
                            // slot's position in WrapPanelImgH and each child from position 1 on
                            // is this control type.
                            for (int i = 1; i < DataCenter.main_window_s.WrapPanelImgH.Children.Count; i++)
                            {
                                (DataCenter.main_window_s.WrapPanelImgH.Children[i] as UserControl_ImageVideoH).rdbFrame.IsChecked = false;
                            }
                            (DataCenter.main_window_s.WrapPanelImgH.Children[Index] as UserControl_ImageVideoH).rdbFrame.IsChecked = true;
                            // The selected index is stored on the main window before the display
                            // call runs.
                            DataCenter.main_window_s.CurrentGifIndex = Index;
                            // Index 0 only records the selection. Indices 1 to 6 clear
                            // DataCenter.bSseries and show the built-in picture, and any other
                            // index sets it and shows the user file.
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
                                    DataCenter.main_window_s.ShowDefaultImage();
                                    break;
                                default:
                                    DataCenter.bSseries = true;
                                    DataCenter.main_window_s.ShowUserImage("H", Index, FileFormat, FilePath);
                                    break;
                            }
                            break;
                        case "Banner":
                            // Banner selection follows the same steps against WrapPanelBannerH and
                            // CurrentBannerIndex, and uses ShowDefaultBanner or ShowUserBanner for
                            // display.
                            for (int i = 1; i < DataCenter.main_window_s.WrapPanelBannerH.Children.Count; i++)
                            {
                                (DataCenter.main_window_s.WrapPanelBannerH.Children[i] as UserControl_ImageVideoH).rdbFrame.IsChecked = false;
                            }
                            (DataCenter.main_window_s.WrapPanelBannerH.Children[Index] as UserControl_ImageVideoH).rdbFrame.IsChecked = true;
                            DataCenter.main_window_s.CurrentBannerIndex = Index;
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
                                    // Same split as for images: 1 to 6 clear bSseries and show the
                                    // built-in banner, while other indices set it and pass this
                                    // slot's format and path.
                                    DataCenter.bSseries = false;
                                    DataCenter.main_window_s.ShowDefaultBanner();
                                    break;
                                default:
                                    DataCenter.bSseries = true;
                                    DataCenter.main_window_s.ShowUserBanner("H", Index, FileFormat, FilePath);
                                    break;
                            }
                            break;
                    }
                }
                bCheckedEvent = true;
            }
        }

        /// <summary>
        /// The delete popup opens only for slots whose IsDefault is false.
        /// </summary>
        private void RdbFrame_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (IsDefault) { return; }
            // Slots whose index leaves remainder 5 when divided by 6 open the popup 226 units to
            // the left. For example, 11 % 6 = 5, so slot 11 shifts and slot 10 does not. Other
            // slots keep whatever offset the popup already had.
            if (Index % 6 == 5) { popDelete.HorizontalOffset = -226d; }
            // The delete button is given this slot's type, "H", index and path before the popup
            // opens, so it acts on this slot.
            btnDelete.SetPara(Type, "H", Index, FilePath);
            popDelete.IsOpen = true;
        }

        /// <summary>
        /// Closes the delete popup that the right-click handler opens.
        /// </summary>
        public void CloseDeleteBtn()
        {
            popDelete.IsOpen = false;
        }

        /// <summary>
        /// The format label is shown only while the pointer is over the frame. Enter shows it and
        /// leave collapses it.
        /// </summary>
        private void RdbFrame_MouseEnter(object sender, MouseEventArgs e)
        {
            FileEXT.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Collapsing the label on leave undoes the enter handler, so the label is hidden by
        /// default.
        /// </summary>
        private void RdbFrame_MouseLeave(object sender, MouseEventArgs e)
        {
            FileEXT.Visibility = System.Windows.Visibility.Collapsed;
        }
    }
}
