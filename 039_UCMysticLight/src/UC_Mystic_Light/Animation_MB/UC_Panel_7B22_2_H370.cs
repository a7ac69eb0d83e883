/*
 * Shows a motherboard picture as the panel background, with two overlay shapes, Path_audio and
 * Path_extend, animated over it. The constructor matches the device against
 * DataCenter.List_Device_Image_Define to get an image file name. When a name is found, a
 * background task shows the main window's loading overlay, downloads the file into ProgramData if
 * it is missing, and then, on the UI thread, loads it or shows a packaged default picture. The
 * overlays are visible only with the downloaded image. SetStyleEffect later applies an animation
 * style and a colour to both overlays once the downloaded file exists.
 */
using CS_CommonAPI;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using Windows.System.UserProfile;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_7B22_2_H370.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7B22_2_H370 : UserControl
    {
        /// <summary>
        /// Holds the style last found by SetStyleEffect; it stays null when the resource key is
        /// missing, and the overlays then keep their old style.
        /// </summary>
        Style StyleResource;

        /// <summary>
        /// Hides both overlays whenever the default packaged picture replaces the device image.
        /// </summary>
        private void HiddenAnimation()
        {
            Path_audio.Visibility = Visibility.Hidden;
            Path_extend.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Makes both overlays visible; called only after the device image has decoded
        /// successfully.
        /// </summary>
        private void ShowAnimation()
        {
            Path_audio.Visibility = Visibility.Visible;
            Path_extend.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Pause, in milliseconds, that SetStyleEffect takes on the calling thread between marking
        /// the overlays "Stop" and changing their fill.
        /// </summary>
        private int SleepTime = 10;
        /// <summary>
        /// SetStyleEffect picks a resource key from this by index, so only 0 to 11 are valid. For
        /// example, 1 gives "Animation_Rainbow", and 11 gives "Animations_Default", which is
        /// handled specially.
        /// </summary>
        private string[] ItemStylesName = { "Animation_Off", "Animation_Rainbow", "Animation_Breathing_cycle", "Animation_Flashing_cycle",
                                                "Animation_Breathing", "Animation_Flashing", "Animation_Doubleflashing","Animation_NoAnimation",
                                                "Animation_CPUTemp","Animation_Random","Animation_MusicColor","Animations_Default"};

        /// <summary>
        /// Filled in by the background task; until then, SetStyleEffect finds no image at SavePath
        /// + SaveName.
        /// </summary>
        private string DownloadUrl = string.Empty;
        private string SavePath = string.Empty;
        private string SaveName = string.Empty;

        public UC_Panel_7B22_2_H370(string Device)
        {
            InitializeComponent();
            string Image_Define_imageName = string.Empty;

            // Each entry is comma-separated as device id, MKT fragment and image file name. A
            // blank fragment matches every platform. The loop stops at the first entry whose id
            // equals Device and whose fragment is blank or found in PlatformInfo.MKT.
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                string[] values = DataCenter.List_Device_Image_Define[i].Split(',');

                if (values[0].Equals(Device))
                {
                    if (values[1] == "" || DataCenter.PlatformInfo.MKT.Contains(values[1]))
                    {
                        Image_Define_imageName = values[2];
                        break;
                    }
                }
            }
            
            // Without a matching entry, the default picture is loaded right away, with no download
            // and no loading overlay.
            if (Image_Define_imageName != string.Empty)
            {
                Task.Factory.StartNew(() =>
                {
                    // The task is off the UI thread, so it reads the overlay state through a
                    // blocking Invoke. If the overlay is already visible, this panel will neither
                    // start nor hide it.
                    bool loadingisRun = System.Windows.Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));
                    if (loadingisRun == false)
                    {
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(
                                    new Action(() =>
                                    {
                                        MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                                        MainData.main_window.story.Begin();
                                    }));
                    }
                    // Install Image
                    if (DataCenter.PlatformInfo.OS_LCID == 2052 || DataCenter.PlatformInfo.DisplayLCID == 2052 || GlobalizationPreferences.HomeGeographicRegion == "CN")
                    {
                        // This host is chosen when the OS or display LCID equals 2052 or the home
                        // region is "CN"; any other setting uses the host below.
                        DownloadUrl = " https://liveupdate.vendor-cn.example/autobios/product_pic/MB/" + Image_Define_imageName;
                    }
                    else
                    {
                        DownloadUrl = " https://liveupdate.vendor.example/autobios/product_pic/MB/" + Image_Define_imageName;
                    }
                    // A file already saved here under the same name is reused, and the download is
                    // skipped.
                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"Control Suite\Mystic Light\images\MiddleZone\Style_Button_MB\";
                    SaveName = Image_Define_imageName;

                    if (File.Exists(SavePath + SaveName) == false)
                    {
                        // The download happens on the background task, so it does not block the UI
                        // thread. Success and failure are both logged, and a failed download leads
                        // to the fallback picture.
                        bool isImageDownloaded = C_Web.Download(DownloadUrl, SavePath, SaveName);
                        if (isImageDownloaded)
                            MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);
                        else
                            MainData.LogMessage.WriteErrLog("Download Image Fail: " + SavePath + SaveName);
                    }
                    // Image decoding and control changes are posted to the UI thread, which owns
                    // bg and the overlays.
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(
                    new Action(() =>
                    {
                        if (File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage bitmapImage = new BitmapImage();
                                bitmapImage.BeginInit();
                                // OnLoad reads the whole file during EndInit and does not keep it
                                // open, so the catch below can delete it.
                                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                                bitmapImage.UriSource = new Uri(Path.Combine(SavePath, SaveName));
                                bitmapImage.EndInit();
                                bg.Source = bitmapImage;
                                ShowAnimation();
                            }
                            catch
                            {
                                // A file that cannot be decoded is removed. The next check then
                                // shows the default picture, and a later panel downloads the file
                                // again.
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // This is not an else: it also handles the case where the file was deleted
                        // just above.
                        if (File.Exists(SavePath + SaveName) == false)
                        {
                            try
                            {
                                BitmapImage bitmapImage = new BitmapImage();
                                bitmapImage.BeginInit();
                                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                                bitmapImage.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                bitmapImage.EndInit();
                                bg.Source = bitmapImage;
                                HiddenAnimation();
                            }
                            catch
                            { }
                        }
                        // Only the panel that made the loading overlay visible hides it and stops
                        // its storyboard.
                        if(loadingisRun == false)
                        {
                            MainData.main_window.story.Stop();
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Hidden;
                        }
                    }));
                });
            }
            else
            {
                try
                {
                    BitmapImage bitmapImage = new BitmapImage();
                    bitmapImage.BeginInit();
                    bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                    bitmapImage.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    bitmapImage.EndInit();
                    bg.Source = bitmapImage;
                    HiddenAnimation();
                }
                catch
                { }
            }
        }

        /// <summary>
        /// In_ColorValue needs at least three bytes: red, green and blue.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // Returns without any change until the downloaded device image is present on disk.
            if (File.Exists(SavePath + SaveName) == false) return;

            StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
            byte Border_Opacity = 255;
            // An all-zero colour turns into a transparent fill: {0,0,0} gives alpha 0, and any
            // nonzero channel keeps alpha 255.
            if ((In_ColorValue[0] == 0) && (In_ColorValue[1] == 0) && (In_ColorValue[2] == 0))
                Border_Opacity = 0;

            // The overlays are tagged "Stop" first and get "Start" only if a style was found, so a
            // missing resource leaves them at "Stop".
            Path_extend.Tag = "Stop";
            Path_audio.Tag = "Stop";

            Thread.Sleep(SleepTime);
            // "Animations_Default" uses the no-animation style and a fixed red fill. The passed
            // colour matters only for the transparency rule above.
            if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
            {
                StyleResource = TryFindResource("Animation_NoAnimation") as Style;
                Path_extend.Fill = new SolidColorBrush(Color.FromArgb(Border_Opacity, 255, 0, 0));
                Path_audio.Fill = new SolidColorBrush(Color.FromArgb(Border_Opacity, 255, 0, 0));
            }
            else
            {
                Path_extend.Fill = new SolidColorBrush(Color.FromArgb(Border_Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                Path_audio.Fill = new SolidColorBrush(Color.FromArgb(Border_Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
            }

            // With no style found, the overlays keep their previous style, although the new fill
            // is already set.
            if (StyleResource != null)
            {
                Path_audio.Style = StyleResource;
                Path_extend.Style = StyleResource;
                Path_extend.Tag = "Start";
                Path_audio.Tag = "Start";
            }
        }
    }
}
