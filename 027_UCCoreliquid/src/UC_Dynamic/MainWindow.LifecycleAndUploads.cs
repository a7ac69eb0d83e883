/*
 * Drives the lifecycle and most LCD interactions of the MainWindow user control: localized label
 * refresh, starting and stopping the monitor-image thread, picking BMP files for upload, deleting
 * user profile slots, and switching between the LCD, fan and hardware-monitor views. Loaded and
 * Unloaded share bUnLoad and Thread_MonitorShow. Loaded clears the flag and starts ShowMonitorImg
 * on a background thread, and Unloaded sets the flag before stopping that thread. The view
 * handlers do nothing until bInitial is set. Deleting a slot resets its button, restores the
 * default GIF or banner preview, stores index 0 in the registry and then removes the stored BMP.
 */
using CS_CommonAPI;
using CS_CommonAPI.ComWidget;
using CS_CommonAPI.ComWidget.ColorSelect;
using CS_CommonAPI.ComboBoxSelect;
using CS_CommonAPI.General_Enum;
using CS_CommonAPI.PageMoveDirection;
using CS_CommonAPI.Pagination;
using CS_CommonAPI.UIScreen;
using CS_CommonAPI.UIScreen.Dragscreen;
using CS_CommonAPI.UIScreen.Scale;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using GIFImage;
using GIFImageWPF;
using System.Windows.Controls.Primitives;
namespace UC_Dynamic
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : UserControl
    {
        /// <summary>
        /// Rewrites every caption from the current resource dictionary so that a language change
        /// takes effect. It only runs once bInitial is set. Any exception is swallowed, so a
        /// failure partway through leaves the earlier labels updated and the later ones unchanged.
        /// </summary>
        private void UI_Refresh()
        {
            if (bInitial)
            {
                try
                {
                    this.Coreliquid_Title.Text = this.TryFindResource("CoreliquidStringTitle") as string;
                    LCD_Switch.Text = this.TryFindResource("CoreliquidStringLCDDisplay") as string;
                    LCD_Preview.Text = this.TryFindResource("CoreliquidStringPreview") as string;
                    LCD_HW_Choose.Text = this.TryFindResource("CoreliquidStringChoose3Items") as string;
                    LCD_Image_Choose.Text = this.TryFindResource("CoreliquidStringChooseImage") as string;
                    // The same SupportFileV and SupportFileH strings are reused as the popup
                    // messages in GetOpenFile when an image has the wrong size.
                    LCD_Image_FormatV.Text = this.TryFindResource("CoreliquidStringSupportFileV") as string;
                    LCD_Image_FormatH.Text = this.TryFindResource("CoreliquidStringSupportFileH") as string;
                    LCD_Banner_Step1.Text = this.TryFindResource("CoreliquidStringStep1") as string;
                    LCD_Banner_Step2.Text = this.TryFindResource("CoreliquidStringStep2") as string;
                    LCD_Banner_FormatV.Text = this.TryFindResource("CoreliquidStringSupportFileV") as string;
                    LCD_Banner_FormatH.Text = this.TryFindResource("CoreliquidStringSupportFileH") as string;
                    LCD_Banner_TextLimit.Text = this.TryFindResource("CoreliquidStringBannerTextLimit") as string;
                    LCD_Clock_Choose.Text = this.TryFindResource("CoreliquidStringChooseClock") as string;

                    // The fan-page labels are refreshed in the same pass, so one call covers both
                    // panels.
                    this.tb_RadiatorFan.Text = this.TryFindResource("CoreliquidStringRadiatorFan") as string;
                    this.tb_PumpFan.Text = this.TryFindResource("CoreliquidStringPUMPFan") as string;
                    this.tb_CPUFan.Text = this.TryFindResource("CoreliquidStringWaterBlockFan") as string;
                    this.tb_CustomizeFan.Text = this.TryFindResource("CoreliquidStringCustomizeFan") as string;
                }
                catch { }
            }
        }

        /// <summary>
        /// Runs each time the control enters the visual tree. The whole body is in a try with an
        /// empty catch, so a failure here silently skips the remaining steps, including the thread
        /// start.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                DataCenter.Print("Coreliquid K Loaded");
                // Cleared first so the monitor thread started below does not see the stopped state
                // left by a previous Unloaded.
                bUnLoad = false;
                // Checking the LCD tab raises RadioButton_LCD_Checked, which shows the LCD grid
                // only if bInitial is already true.
                RadioButton_LCD.IsChecked = true;
                // The slider value is scaled by 10 into a percentage, so a slider value of 7 gives
                // the brightness text followed by "70%".
                Button_Brightness.Content = (this.TryFindResource("CoreliquidStringBrightness") as string) + (Slider_Brightness._slider.Value * 10).ToString() + "%";
                // UI_Refresh resets Coreliquid_Title to the base string, so it must run before the
                // model suffix is appended. Reversing the order would drop the suffix.
                UI_Refresh();
                // A ModelSeries of -1 leaves the title as refreshed. Values 1 to 3 append a model
                // suffix, and any other value resets the title to the base string.
                if (DataCenter._Coreliquid.ModelSeries != -1)
                {
                    if (DataCenter._Coreliquid.ModelSeries == 1)
                        this.Coreliquid_Title.Text += " - MPG CORELIQUID K240";
                    else if (DataCenter._Coreliquid.ModelSeries == 2)
                        this.Coreliquid_Title.Text += " - MPG CORELIQUID K360";
                    else if (DataCenter._Coreliquid.ModelSeries == 3)
                        this.Coreliquid_Title.Text += " - MPG CORELIQUID K360 SP";
                    else
                        this.Coreliquid_Title.Text = this.TryFindResource("CoreliquidStringTitle") as string;
                }
                // The null check stops repeated Loaded events from starting a second monitor
                // thread. Unloaded clears the reference, so the next Loaded creates a fresh one.
                if (Thread_MonitorShow == null)
                {
                    ThreadStart_MonitorShow = new ThreadStart(ShowMonitorImg);
                    Thread_MonitorShow = new Thread(ThreadStart_MonitorShow);
                    // As a background thread it does not keep the process alive when the window
                    // closes.
                    Thread_MonitorShow.IsBackground = true;
                    Thread_MonitorShow.Start();

                }
            }
            catch { }
        }

        /// <summary>
        /// Sets bUnLoad before stopping the thread. The references are then cleared so the guard in
        /// UserControl_Loaded will start a new thread the next time the control loads.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            DataCenter.Print("Coreliquid K UnLoaded");
            bUnLoad = true;
            if (Thread_MonitorShow != null)
            {
                Thread_MonitorShow.Abort();
                ThreadStart_MonitorShow = null;
                Thread_MonitorShow = null;
            }
        }

        //取得檔案logo位址
        private string GetOpenFile(int type)
        {
            // Returns an empty string when the dialog is cancelled, when the file is larger than 1
            // MiB (1048576 bytes), or when the size does not match type. Type 0 requires 240x320
            // and type 1 requires 320x240. Any other type value also returns empty and shows no
            // message. On a match, a 24bpp copy is written to a fixed temp path and that path is
            // returned instead of the chosen file.
            string _newPath = "";
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.DefaultExt = ".bmp";
            dlg.Filter = "BMP Files (*.bmp)|*.bmp";
            // ShowDialog returns a nullable bool, so comparing it with true treats both a cancel
            // (false) and null as no selection.
            Nullable<bool> result = dlg.ShowDialog();
            if ((result == true) && (new System.IO.FileInfo(dlg.FileName).Length <= 1048576))
            {
                Bitmap oBmp1 = new Bitmap(dlg.FileName);
                // Redrawing into a new 24bpp RGB bitmap gives every saved file the same pixel
                // format, whatever the source BMP's depth or palette was.
                Bitmap oBmp2 = new Bitmap(oBmp1.Size.Width, oBmp1.Size.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                // Copying the source DPI keeps DrawImage(image, x, y) at a 1:1 pixel scale,
                // because that overload sizes the drawing from the image's resolution.
                oBmp2.SetResolution(oBmp1.HorizontalResolution, oBmp1.VerticalResolution);
                Graphics g = Graphics.FromImage(oBmp2);
                g.DrawImage(oBmp1, 0, 0);
                g.Dispose();

                // The size is taken from the original bitmap. Both bitmaps have the same
                // dimensions, so either would give the same check.
                int width = oBmp1.Width;
                int height = oBmp1.Height;
                switch (type)
                {
                    case 0:
                        if ((width == 240) && (height == 320))
                        {
                            _newPath = dlg.FileName;
                        }
                        break;
                    case 1:
                        if ((width == 320) && (height == 240))
                        {
                            _newPath = dlg.FileName;
                        }
                        break;
                }
                // An empty path here means the size check failed. This popup only appears for a
                // wrong size, not for a cancel or an oversize file, because those skip this block
                // entirely.
                if (_newPath == "")
                {
                    switch (type)
                    {
                        case 0:
                            gr_MessageBox.Visibility = System.Windows.Visibility.Visible;
                            PopMessage.tb_Message.Text = this.TryFindResource("CoreliquidStringSupportFileV") as string;
                            PopMessage.Visibility = System.Windows.Visibility.Visible;
                            break;
                        case 1:
                            gr_MessageBox.Visibility = System.Windows.Visibility.Visible;
                            PopMessage.tb_Message.Text = this.TryFindResource("CoreliquidStringSupportFileH") as string;
                            PopMessage.Visibility = System.Windows.Visibility.Visible;
                            break;
                    }
                }
                else
                {
                    // Every accepted upload is saved to the same BasePath\LCD\temp.bmp, so each
                    // call overwrites the previous temporary file.
                    string _fileName = BasePath + "\\LCD\\" + "temp.bmp";
                    oBmp2.Save(_fileName, ImageFormat.Bmp);
                    _newPath = _fileName;
                }
            }

            return _newPath;
        }

        /// <summary>
        /// Performs a linear search of the installed GDI+ encoders and returns the first one whose
        /// MimeType matches exactly, for example "image/bmp". It returns null when no encoder
        /// matches.
        /// </summary>
        private static System.Drawing.Imaging.ImageCodecInfo GetEncoderInfo(String mimeType)
        {
            int j;
            ImageCodecInfo[] encoders;
            encoders = ImageCodecInfo.GetImageEncoders();
            for (j = 0; j < encoders.Length; ++j)
            {
                if (encoders[j].MimeType == mimeType)
                    return encoders[j];
            }
            return null;
        }
        public void DeleteUpload_Close()
        {

        }

        //刪除客戶的設定
        private void RdbProfile_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Only slots whose Tag is "1" can be deleted. Button_ProfileDelete_Click sets Tag to
            // "0" when it empties a slot, so a cleared slot no longer opens the delete popup.
            RadioButton rdb = sender as RadioButton;
            if (rdb.Tag.ToString() == "1")
            {
                Profile_Delete.SetPara(rdb);
                // Positions the popup directly below the clicked button by adding the button's
                // height to its top margin.
                Profile_Delete.Margin = new Thickness(rdb.Margin.Left, rdb.Margin.Top + rdb.Height, 0, 0);
                // Assigns this control's own Visibility value to the popup, so the popup is shown
                // whenever the control itself is visible.
                Profile_Delete.Visibility = Visibility;
            }
        }

        /// <summary>
        /// Clears one user profile slot, chosen entirely from the RadioButton's name. The last
        /// character is the slot number, a capital V or H selects the orientation, and "GifImg" or
        /// "Banner" selects the kind. For example, "rdbProfileBannerImgH2" resets banner slot H2
        /// and deletes BasePath\LCD\BannerH\2.bmp.
        /// </summary>
        public void Button_ProfileDelete_Click(RadioButton rdb)
        {
            string path = "";
            // Only the final character is used, so this scheme supports slot numbers 1 to 9, and
            // the switches below handle 1 to 6.
            string index = rdb.Name.Substring(rdb.Name.Length - 1);

            string _filpath = "";
            // The placeholder image matches the orientation. V is tested before H, so a name
            // containing both letters takes the V placeholder.
            if (rdb.Name.IndexOf("V") > -1)
            {
                _filpath = "pack://application:,,,/UC_Coreliquid;Component/Images/ic_coreliquid_addimg_bg_v.png";
            }
            else if (rdb.Name.IndexOf("H") > -1)
            {
                _filpath = "pack://application:,,,/UC_Coreliquid;Component/Images/ic_coreliquid_addimg_bg_h.png";
            }
            // A slot number outside 1 to 6 matches no case below. The preview reset, registry
            // write and file deletion still run for it.
            if (rdb.Name.IndexOf("GifImg") > -1)
            {
                if (rdb.Name.IndexOf("V") > -1)
                {
                    path = BasePath + "\\LCD\\GifImageV\\";
                    switch (index)
                    {
                        case "1":
                            // Each case unchecks the button, marks the slot empty with Tag "0",
                            // shows the add-image placeholder and dims it to 0.3 opacity.
                            this.rdbProfileGifImgV1.IsChecked = false;
                            this.rdbProfileGifImgV1.Tag = "0";
                            this.ProfileGifImgV1.Source = new BitmapImage(new Uri(_filpath));
                            this.ProfileGifImgV1.Opacity = 0.3;
                            break;
                        case "2":
                            this.rdbProfileGifImgV2.IsChecked = false;
                            this.rdbProfileGifImgV2.Tag = "0";
                            this.ProfileGifImgV2.Source = new BitmapImage(new Uri(_filpath));
                            this.ProfileGifImgV2.Opacity = 0.3;
                            break;
                        case "3":
                            this.rdbProfileGifImgV3.IsChecked = false;
                            this.rdbProfileGifImgV3.Tag = "0";
                            this.ProfileGifImgV3.Source = new BitmapImage(new Uri(_filpath));
                            this.ProfileGifImgV3.Opacity = 0.3;
                            break;
                        case "4":
                            this.rdbProfileGifImgV4.IsChecked = false;
                            this.rdbProfileGifImgV4.Tag = "0";
                            this.ProfileGifImgV4.Source = new BitmapImage(new Uri(_filpath));
                            this.ProfileGifImgV4.Opacity = 0.3;
                            break;
                        case "5":
                            this.rdbProfileGifImgV5.IsChecked = false;
                            this.rdbProfileGifImgV5.Tag = "0";
                            this.ProfileGifImgV5.Source = new BitmapImage(new Uri(_filpath));
                            this.ProfileGifImgV5.Opacity = 0.3;
                            break;
                        case "6":
                            this.rdbProfileGifImgV6.IsChecked = false;
                            this.rdbProfileGifImgV6.Tag = "0";
                            this.ProfileGifImgV6.Source = new BitmapImage(new Uri(_filpath));
                            this.ProfileGifImgV6.Opacity = 0.3;
                            break;
                    }

                    // The old parser is stopped and its canvas cleared before a new CGIFParse is
                    // created. Otherwise frames from the deleted GIF would stay on the canvas.
                    _CGIFParseV.Stop();
                    this.Canvas_CGIFParseV.Children.Clear();
                    this.LCD_previewV.Source = null;

                    _CGIFParseV = new CGIFParse();

                    // When MainData.ModelIndex is 50 the _04 default animation is loaded; every
                    // other model gets _01.
                    if (MainData.ModelIndex == 50)
                    {
                        _CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/v_gif_04.gif", Canvas_CGIFParseV, false, true, 10);
                    }
                    else
                    {
                        _CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/v_gif_01.gif", Canvas_CGIFParseV, false, true, 10);
                    }
                    _CGIFParseV.Start();
                    // The flag is held true while the default V1 button is checked and H1
                    // unchecked. The whole block is skipped if the flag is already set.
                    if (!bGifEvent)
                    {
                        bGifEvent = true;
                        this.rdbDefaultGifImgH1.IsChecked = false;
                        this.rdbDefaultGifImgV1.IsChecked = true;
                        bGifEvent = false;
                    }
                    // Persists 0 as the current GIF selection under Component\Coreliquid\LCD,
                    // written as a string value.
                    CurrentGifIndex = 0;
                    MainData.SetRegKey(@"Component\Coreliquid\LCD", "CurrentGifIndex", CurrentGifIndex, Microsoft.Win32.RegistryValueKind.String);
                }
                else if (rdb.Name.IndexOf("H") > -1)
                {
                    path = BasePath + "\\LCD\\GifImageH\\";

                    switch (index)
                    {
                        case "1":
                            this.rdbProfileGifImgH1.IsChecked = false;
                            this.rdbProfileGifImgH1.Tag = "0";
                            this.ProfileGifImgH1.Source = new BitmapImage(new Uri(_filpath));
                            this.ProfileGifImgH1.Opacity = 0.3;
                            break;
                        case "2":
                            this.rdbProfileGifImgH2.IsChecked = false;
                            this.rdbProfileGifImgH2.Tag = "0";
                            this.ProfileGifImgH2.Source = new BitmapImage(new Uri(_filpath));
                            this.ProfileGifImgH2.Opacity = 0.3;
                            break;
                        case "3":
                            this.rdbProfileGifImgH3.IsChecked = false;
                            this.rdbProfileGifImgH3.Tag = "0";
                            this.ProfileGifImgH3.Source = new BitmapImage(new Uri(_filpath));
                            this.ProfileGifImgH3.Opacity = 0.3;
                            break;
                        case "4":
                            this.rdbProfileGifImgH4.IsChecked = false;
                            this.rdbProfileGifImgH4.Tag = "0";
                            this.ProfileGifImgH4.Source = new BitmapImage(new Uri(_filpath));
                            this.ProfileGifImgH4.Opacity = 0.3;
                            break;
                        case "5":
                            this.rdbProfileGifImgH5.IsChecked = false;
                            this.rdbProfileGifImgH5.Tag = "0";
                            this.ProfileGifImgH5.Source = new BitmapImage(new Uri(_filpath));
                            this.ProfileGifImgH5.Opacity = 0.3;
                            break;
                        case "6":
                            this.rdbProfileGifImgH6.IsChecked = false;
                            this.rdbProfileGifImgH6.Tag = "0";
                            this.ProfileGifImgH6.Source = new BitmapImage(new Uri(_filpath));
                            this.ProfileGifImgH6.Opacity = 0.3;
                            break;
                    }

                    // This mirrors the vertical branch for the landscape canvas, using the h_gif
                    // default files.
                    _CGIFParseH.Stop();
                    this.Canvas_CGIFParseH.Children.Clear();
                    this.LCD_previewH.Source = null;

                    _CGIFParseH = new CGIFParse();
                    if (MainData.ModelIndex == 50)
                    {
                        _CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/h_gif_04.gif", Canvas_CGIFParseH, false, true, 10);
                    }
                    else
                    {
                        _CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/h_gif_01.gif", Canvas_CGIFParseH, false, true, 10);
                    }
                    _CGIFParseH.Start();
                    // This is the horizontal counterpart: default H1 is checked and V1 unchecked
                    // under the same flag guard.
                    if (!bGifEvent)
                    {
                        bGifEvent = true;
                        this.rdbDefaultGifImgV1.IsChecked = false;
                        this.rdbDefaultGifImgH1.IsChecked = true;
                        bGifEvent = false;
                    }
                    CurrentGifIndex = 0;
                    MainData.SetRegKey(@"Component\Coreliquid\LCD", "CurrentGifIndex", CurrentGifIndex, Microsoft.Win32.RegistryValueKind.String);
                }
            }
            else if (rdb.Name.IndexOf("Banner") > -1)
            {
                // Banner slots have no animation to restart. The preview is simply pointed at the
                // first default banner image.
                if (rdb.Name.IndexOf("V") > -1)
                {
                    path = BasePath + "\\LCD\\BannerV\\";

                    switch (index)
                    {
                        case "1":
                            this.rdbProfileBannerImgV1.IsChecked = false;
                            this.rdbProfileBannerImgV1.Tag = "0";
                            this.ProfileBannerImgV1.Source = new BitmapImage(new Uri(_filpath));
                            this.ProfileBannerImgV1.Opacity = 0.3;
                            break;
                        case "2":
                            this.rdbProfileBannerImgV2.IsChecked = false;
                            this.rdbProfileBannerImgV2.Tag = "0";
                            this.ProfileBannerImgV2.Source = new BitmapImage(new Uri(_filpath));
                            this.ProfileBannerImgV2.Opacity = 0.3;
                            break;
                        case "3":
                            this.rdbProfileBannerImgV3.IsChecked = false;
                            this.rdbProfileBannerImgV3.Tag = "0";
                            this.ProfileBannerImgV3.Source = new BitmapImage(new Uri(_filpath));
                            this.ProfileBannerImgV3.Opacity = 0.3;
                            break;
                        case "4":
                            this.rdbProfileBannerImgV4.IsChecked = false;
                            this.rdbProfileBannerImgV4.Tag = "0";
                            this.ProfileBannerImgV4.Source = new BitmapImage(new Uri(_filpath));
                            this.ProfileBannerImgV4.Opacity = 0.3;
                            break;
                        case "5":
                            this.rdbProfileBannerImgV5.IsChecked = false;
                            this.rdbProfileBannerImgV5.Tag = "0";
                            this.ProfileBannerImgV5.Source = new BitmapImage(new Uri(_filpath));
                            this.ProfileBannerImgV5.Opacity = 0.3;
                            break;
                        case "6":
                            this.rdbProfileBannerImgV6.IsChecked = false;
                            this.rdbProfileBannerImgV6.Tag = "0";
                            this.ProfileBannerImgV6.Source = new BitmapImage(new Uri(_filpath));
                            this.ProfileBannerImgV6.Opacity = 0.3;
                            break;
                    }

                    // Shares the ImageSource of DefaultBannerImgV1 rather than loading the default
                    // banner again.
                    this.LCD_previewV.Source = this.DefaultBannerImgV1.Source;
                    
                    // bBannerEvent plays the same role for the banner default buttons that
                    // bGifEvent plays for the GIF ones.
                    if (!bBannerEvent)
                    {
                        bBannerEvent = true;
                        this.rdbDefaultBannerImgH1.IsChecked = false;
                        this.rdbDefaultBannerImgV1.IsChecked = true;
                        bBannerEvent = false;
                    }
                    // The banner selection is reset to 0 and stored as a string under the same
                    // registry key path as the GIF index.
                    CurrentBannerIndex = 0;
                    MainData.SetRegKey(@"Component\Coreliquid\LCD", "CurrentBannerIndex", CurrentBannerIndex, Microsoft.Win32.RegistryValueKind.String);
                }
                else if (rdb.Name.IndexOf("H") > -1)
                {
                    path = BasePath + "\\LCD\\BannerH\\";

                    switch (index)
                    {
                        case "1":
                            this.rdbProfileBannerImgH1.IsChecked = false;
                            this.rdbProfileBannerImgH1.Tag = "0";
                            this.ProfileBannerImgH1.Source = new BitmapImage(new Uri(_filpath));
                            this.ProfileBannerImgH1.Opacity = 0.3;
                            break;
                        case "2":
                            this.rdbProfileBannerImgH2.IsChecked = false;
                            this.rdbProfileBannerImgH2.Tag = "0";
                            this.ProfileBannerImgH2.Source = new BitmapImage(new Uri(_filpath));
                            this.ProfileBannerImgH2.Opacity = 0.3;
                            break;
                        case "3":
                            this.rdbProfileBannerImgH3.IsChecked = false;
                            this.rdbProfileBannerImgH3.Tag = "0";
                            this.ProfileBannerImgH3.Source = new BitmapImage(new Uri(_filpath));
                            this.ProfileBannerImgH3.Opacity = 0.3;
                            break;
                        case "4":
                            this.rdbProfileBannerImgH4.IsChecked = false;
                            this.rdbProfileBannerImgH4.Tag = "0";
                            this.ProfileBannerImgH4.Source = new BitmapImage(new Uri(_filpath));
                            this.ProfileBannerImgH4.Opacity = 0.3;
                            break;
                        case "5":
                            this.rdbProfileBannerImgH5.IsChecked = false;
                            this.rdbProfileBannerImgH5.Tag = "0";
                            this.ProfileBannerImgH5.Source = new BitmapImage(new Uri(_filpath));
                            this.ProfileBannerImgH5.Opacity = 0.3;
                            break;
                        case "6":
                            this.rdbProfileBannerImgH6.IsChecked = false;
                            this.rdbProfileBannerImgH6.Tag = "0";
                            this.ProfileBannerImgH6.Source = new BitmapImage(new Uri(_filpath));
                            this.ProfileBannerImgH6.Opacity = 0.3;
                            break;
                    }

                    // This is the landscape banner preview, reset to DefaultBannerImgH1.
                    this.LCD_previewH.Source = this.DefaultBannerImgH1.Source;
                    
                    if (!bBannerEvent)
                    {
                        bBannerEvent = true;
                        this.rdbDefaultBannerImgV1.IsChecked = false;
                        this.rdbDefaultBannerImgH1.IsChecked = true;
                        bBannerEvent = false;
                    }
                    CurrentBannerIndex = 0;
                    MainData.SetRegKey(@"Component\Coreliquid\LCD", "CurrentBannerIndex", CurrentBannerIndex, Microsoft.Win32.RegistryValueKind.String);
                }
            }   
            // Files are named by slot digit inside the orientation folder, for example
            // BasePath\LCD\GifImageV\3.bmp. The file is removed only after the UI has been reset,
            // and only if it exists.
            string deletePath = path + index + ".bmp";
            if (File.Exists(deletePath))
            {
                File.Delete(deletePath);
            }
        }

        /// <summary>
        /// Swaps the LCD grid in and the fan grid out. Before bInitial is set, the check has no
        /// visible effect.
        /// </summary>
        private void RadioButton_LCD_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial)
            {
                gridFan.Visibility = System.Windows.Visibility.Collapsed;
                gridLCD.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// Shows the fan grid and chooses the curve background images. The "Customize" fan mode
        /// uses the per-fan radiator and pump images, and other modes use a single shared smart
        /// image. A CurrentDegree_Temp of 1 selects the "_f" variant of each image.
        /// </summary>
        private void RadioButton_Fan_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial)
            {
                gridFan.Visibility = System.Windows.Visibility.Visible;
                gridLCD.Visibility = System.Windows.Visibility.Collapsed;

                if (MainData.sFanMode.Contains(@"Customize"))
                {
                    if (DataCenter.CurrentDegree_Temp == 1)
                    {
                        // In Customize mode the CPU image uses the radiator background, so the
                        // pump is the only curve with its own image.
                        Image_Smart_Radiator.Source = this.TryFindResource("Coreliquid_PNG_fan_bg_smart_radiator_f") as ImageSource;
                        Image_Smart_Pump.Source = this.TryFindResource("Coreliquid_PNG_fan_bg_smart_pump_f") as ImageSource;
                        Image_Smart_CPU.Source = this.TryFindResource("Coreliquid_PNG_fan_bg_smart_radiator_f") as ImageSource;
                    }
                    else
                    {
                        Image_Smart_Radiator.Source = this.TryFindResource("Coreliquid_PNG_fan_bg_smart_radiator") as ImageSource;
                        Image_Smart_Pump.Source = this.TryFindResource("Coreliquid_PNG_fan_bg_smart_pump") as ImageSource;
                        Image_Smart_CPU.Source = this.TryFindResource("Coreliquid_PNG_fan_bg_smart_radiator") as ImageSource;
                    }
                    
                }
                else
                {
                    if (DataCenter.CurrentDegree_Temp == 1)
                    {
                        Image_Smart_Radiator.Source = this.TryFindResource("Coreliquid_PNG_fan_bg_smart_f") as ImageSource;
                        Image_Smart_Pump.Source = this.TryFindResource("Coreliquid_PNG_fan_bg_smart_f") as ImageSource;
                        Image_Smart_CPU.Source = this.TryFindResource("Coreliquid_PNG_fan_bg_smart_f") as ImageSource;
                    }
                    else
                    {
                        Image_Smart_Radiator.Source = this.TryFindResource("Coreliquid_PNG_fan_bg_smart") as ImageSource;
                        Image_Smart_Pump.Source = this.TryFindResource("Coreliquid_PNG_fan_bg_smart") as ImageSource;
                        Image_Smart_CPU.Source = this.TryFindResource("Coreliquid_PNG_fan_bg_smart") as ImageSource;
                    }
                    
                }

                // Refreshes the ball colours of the first three entries in each of the three
                // curve-view arrays. Each array must therefore hold at least three elements.
                for (int i = 0; i < 3; i++)
                {
                    _View_SamrtFAN[i].UpdateBallColor();
                    _View_SamrtFAN_Customize[i].UpdateBallColor();
                    _View_SamrtFAN_Smart[i].UpdateBallColor();
                }
            }
        }

        /// <summary>
        /// Switches the LCD to the hardware-monitor page. It stores the page name in the registry,
        /// hides the other content grids, clears both previews, stops both GIF parsers and makes
        /// their canvases transparent. It then calls CheckHMlist and, on newer SDK versions, sends
        /// a feature notification.
        /// </summary>
        private void RdbHardwareMonitor_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial == true)
            {
                CurrentLCDPage = LCDPage.HW_Monitor;
                // The enum value is stored by name via ToString, so the stored text follows the
                // LCDPage member name.
                MainData.SetRegKey(@"Component\Coreliquid\LCD", "CurrentLCDPage", CurrentLCDPage.ToString(), Microsoft.Win32.RegistryValueKind.String);

                gridHardwareMonitor.Visibility = System.Windows.Visibility.Visible;
                gridGifImg.Visibility = System.Windows.Visibility.Collapsed;
                gridBanner.Visibility = System.Windows.Visibility.Collapsed;
                gridClock.Visibility = System.Windows.Visibility.Collapsed;
                LCD_previewV.Source = null;
                LCD_previewH.Source = null;
                // Both orientations are stopped and cleared, because an animation left running
                // would keep drawing over the monitor page.
                _CGIFParseV.Stop();
                this.Canvas_CGIFParseV.Children.Clear();
                this.Canvas_CGIFParseV.Background = System.Windows.Media.Brushes.Transparent;

                _CGIFParseH.Stop();
                this.Canvas_CGIFParseH.Children.Clear();
                this.Canvas_CGIFParseH.Background = System.Windows.Media.Brushes.Transparent;

                CheckHMlist();
                // The version gate passes when Minor is above 2021, or when Minor equals 2021 and
                // Build is at least 502. For example, 2021.510 sends the command and 2021.400 does
                // not.
                if ((DataCenter.sSDK_Version.Minor > 2021) || ((DataCenter.sSDK_Version.Minor == 2021) && (DataCenter.sSDK_Version.Build >= 502)))
                {
                    // The payload text joins the first FeatureName entry with "HardwareMonitor"
                    // using an underscore, encoded as UTF-8.
                    byte[] _Feature = Encoding.UTF8.GetBytes(String.Format("{0}_{1}", DataCenter.FeatureName[0], "HardwareMonitor"));
                    // Array.Resize keeps the existing leading elements, so the first 8 bytes of
                    // the shared CMD_ActionData are preserved and the feature name is written
                    // after them. Because the array is shared, its length changes for every later
                    // user.
                    Array.Resize(ref DataCenter.CMD_ActionData, 8 + _Feature.Length);
                    Array.Copy(_Feature, 0, DataCenter.CMD_ActionData, 8, _Feature.Length);
                    // The reply is stored in the ByteBuffer field. Only a one-byte reply is read
                    // as a status value.
                    ByteBuffer = C_Client.SendData(9999, DataCenter.CMD_ActionData);

                    byte _status;
                    if (ByteBuffer.Length == 1)
                    {
                        _status = ByteBuffer[0];
                    }
                }
            }
        }

    }
}
