/*
 * Shows a motherboard picture with three lighting overlay shapes, and restyles those shapes to
 * preview a chosen effect and color. The constructor looks up the picture name for the given
 * device in a shared definition list. If it finds one, a background task downloads the picture
 * into a local folder while the main window's loading overlay runs. The UI thread then shows that
 * picture with the overlays visible, or falls back to a packaged picture with the overlays hidden.
 * SetStyleEffect acts only once the downloaded file is on disk at the path that task sets.
 */
using System;
using System.IO;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Media.Imaging;
using System.Threading;
using System.Threading.Tasks;
using Windows.System.UserProfile;
using CS_CommonAPI;
namespace UC_Mystic_Light.Animation_MB
{
    public partial class UC_Panel_7B89_2_B450M : UserControl
    {
        /// <summary>
        /// Used whenever the packaged fallback picture is shown: the three overlays are hidden, but
        /// LayoutRoot is made visible again (the constructor hid it) so the picture itself still
        /// appears.
        /// </summary>
        private void HiddenAnimation()
        {
            Path1.Visibility = Visibility.Hidden;
            Path_jrgb1.Visibility = Visibility.Hidden;
            Path_jrgb2.Visibility = Visibility.Hidden;
            LayoutRoot.Visibility = Visibility.Visible;

        }
        /// <summary>
        /// Called after the downloaded picture has loaded; shows the overlays and the layout
        /// together.
        /// </summary>
        private void ShowAnimation()
        {
            Path1.Visibility = Visibility.Visible;
            Path_jrgb1.Visibility = Visibility.Visible;
            Path_jrgb2.Visibility = Visibility.Visible;
            LayoutRoot.Visibility = Visibility.Visible;
        }
       

        Style StyleResource;
        /// <summary>
        /// Milliseconds that SetStyleEffect blocks the calling thread between marking the shapes
        /// Stop and applying the new style.
        /// </summary>
        int SleepTime = 10;
        /// <summary>
        /// Indexed directly by In_StyleIndex, so valid indexes are 0 to 11. Each entry is a
        /// resource key for TryFindResource, and SetStyleEffect replaces the last one with the
        /// no-animation style.
        /// </summary>
        string[] ItemStylesName =
        {   //Effect Style
            "Animation_Off",
            "Animation_Rainbow",
            "Animation_Breathing_cycle",
            "Animation_Flashing_cycle",
            "Animation_Breathing",
            "Animation_Flashing",
            "Animation_Doubleflashing",
            "Animation_NoAnimation",
            "Animation_CPUTemp",
            "Animation_Random",
            "Animation_MusicColor",
            "Animations_Default",
        };

        /// <summary>
        /// Filled in only by the background task below. SavePath ends in a backslash, so SavePath +
        /// SaveName is the full file path that SetStyleEffect checks.
        /// </summary>
        string DownloadUrl = string.Empty;
        string SavePath = string.Empty;
        string SaveName = string.Empty;
        public UC_Panel_7B89_2_B450M(string Device)
        {
            this.InitializeComponent();
            // Keeps the panel hidden until a branch below sets a picture and calls ShowAnimation
            // or HiddenAnimation.
            LayoutRoot.Visibility = Visibility.Hidden;

            // Each list entry is split on commas into device, market filter and picture name. The
            // first entry whose device equals Device, and whose market field is empty or contained
            // in PlatformInfo.MKT, wins. For example, "D,X,p.png" yields p.png only when MKT
            // contains X. A matching entry needs at least three fields.
            string imageName = string.Empty;
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                string[] StrArray = DataCenter.List_Device_Image_Define[i].Split(',');
                if (StrArray[0].Equals(Device))
                {
                    if (StrArray[1] == "" || DataCenter.PlatformInfo.MKT.Contains(StrArray[1]))
                    {
                        imageName = StrArray[2];
                        break;
                    }
                }
            }
            if (imageName != string.Empty)
            {

                Task.Factory.StartNew(() =>
                {
                    // Invoke waits for the UI thread, so loadingisRun records whether the loading
                    // overlay was already up. The task stops the overlay at the end only if it
                    // started it here.
                    bool loadingisRun = Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));
                    if (!loadingisRun)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();

                        }), null);
                    }
                    // Picks one of two download hosts from the OS locale ID, the display locale ID
                    // or the home region, and appends the picture name.
                    if (DataCenter.PlatformInfo.OS_LCID == 0x0804u || DataCenter.PlatformInfo.DisplayLCID == 0x0804u || GlobalizationPreferences.HomeGeographicRegion == "CN")
                    {
                        this.DownloadUrl = " https://update-cn.example/autobios/pelravel_product_pic/MB/" + imageName;
                    }
                    else
                    {
                        this.DownloadUrl = " https://update.example/autobios/pelravel_product_pic/MB/" + imageName;
                    }
                    this.SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\Style_Button_MB\";
                    this.SaveName = imageName;
                    // A picture already in the folder is reused with no download.
                    if (!System.IO.File.Exists(SavePath + SaveName))
                    {
                        // Up to three download attempts, 100 ms apart after a failure; the first
                        // success ends the loop.
                        for (int i = 0; i < 3; i++)
                        {
                            if (CS_CommonAPI.C_Web.Download(this.DownloadUrl, this.SavePath, this.SaveName))
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Success: " + this.SavePath + this.SaveName);
                                // After a reported success, polls up to three times at 100 ms for
                                // the file to appear. The UI step below checks again either way.
                                for (int j = 0; j < 3; j++)
                                {
                                    if (System.IO.File.Exists(SavePath + SaveName))
                                    {

                                        break;
                                    }
                                    else
                                    {
                                        Thread.Sleep(100);
                                        MainData.LogMessage.WriteErrLog("wait image create: " + (j + 1));
                                    }

                                }
                                break;
                            }
                            else
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Fail: " + this.SavePath + this.SaveName);
                                Thread.Sleep(100);
                            }

                        }
                    }

                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {

                        if (System.IO.File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                var bitmapImage = new BitmapImage();
                                bitmapImage.BeginInit();
                                // OnLoad reads the whole file during EndInit, so the file is not
                                // held open afterwards.
                                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                                bitmapImage.UriSource = new Uri(System.IO.Path.Combine(this.SavePath, this.SaveName));
                                bitmapImage.EndInit();

                                bg.Source = bitmapImage;
                                ShowAnimation();
                            }
                            catch (Exception ex)
                            {
                                MainData.LogMessage.WriteErrLog("Update Middle Image ex: " + ex.Message);
                                // A file that fails to decode is removed. The check below then
                                // falls through to the packaged picture, and a later panel
                                // downloads it again.
                                try { System.IO.File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // A separate check rather than an else, so it also catches a file the
                        // catch above just deleted.
                        if (!System.IO.File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                var bitmapImage = new BitmapImage();
                                bitmapImage.BeginInit();
                                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                                bitmapImage.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                bitmapImage.EndInit();
                                bg.Source = bitmapImage;
                                HiddenAnimation();
                            }
                            catch
                            {
                            }
                        }
                        // Hides the loading overlay only when this task showed it, leaving one
                        // started elsewhere running.
                        if (!loadingisRun)
                        {
                            MainData.main_window.story.Stop();
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Collapsed;
                        }

                    }), null);
                });
            }
            else
            {
                // No picture is defined for this device, so the packaged picture is shown at once,
                // the overlays stay hidden and no download runs.
                try
                {
                    var bitmapImage = new BitmapImage();
                    bitmapImage.BeginInit();
                    bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                    bitmapImage.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    bitmapImage.EndInit();
                    bg.Source = bitmapImage;
                    HiddenAnimation();
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Applies one effect and color to all three overlays. In_StyleIndex must be 0 to 11, and
        /// In_ColorValue must hold at least three bytes, read as red, green and blue.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // When the downloaded picture is absent, nothing is restyled, so the fallback picture
            // never gets effects.
            if (!System.IO.File.Exists(SavePath + SaveName)) return;

            // TryFindResource gives null for an unknown key. In that case the shapes take the new
            // fill but keep their old style, and their Tag stays Stop.
            StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
            // Black means off: (0,0,0) gives alpha 0, a fully transparent fill, while (10,0,0)
            // stays opaque.
            byte alpha = 255;
            if (In_ColorValue[0] == 0 &&
            In_ColorValue[1] == 0 &&
            In_ColorValue[2] == 0)
            {
                alpha = 0;
            }
            // Each call moves Tag from Stop back to Start, but Start is set only after a style has
            // been applied.
            Path_jrgb1.Tag = "Stop";
            Path_jrgb2.Tag = "Stop";
            Path1.Tag = "Stop";
            System.Threading.Thread.Sleep(SleepTime);
            // The default entry uses the no-animation style with a white fill but keeps the alpha
            // computed above, so default with black input gives transparent white.
            if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
            {
                StyleResource = TryFindResource("Animation_NoAnimation") as Style;
                Path_jrgb1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, 255, 255, 255));
                Path_jrgb2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, 255, 255, 255));
                Path1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, 255, 255, 255));
            }
            else
            {
                Path_jrgb1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                Path_jrgb2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                Path1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
            }

            if (StyleResource != null)
            {
                Path1.Style = StyleResource;
                Path_jrgb1.Style = StyleResource;
                Path_jrgb2.Style = StyleResource;
                Path_jrgb1.Tag = "Start";
                Path_jrgb2.Tag = "Start";
                Path1.Tag = "Start";
            }
        }


        
    }
}
