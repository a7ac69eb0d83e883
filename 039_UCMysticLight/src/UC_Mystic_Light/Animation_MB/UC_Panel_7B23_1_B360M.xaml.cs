/*
 * Shows a motherboard picture as the panel background and tints two overlay paths, Path1 and
 * Path_extend, with a colour and an animation style. The constructor maps the device string to an
 * image name. A background task then downloads that image into a local cache if it is not already
 * there, and hands loading back to the UI thread. Without a usable image, the panel shows a
 * bundled picture and hides the paths. SetStyleEffect depends on the cache path fields that the
 * task sets, so it does nothing until that image exists on disk.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_7B23_1_B360M.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7B23_1_B360M : UserControl
    {

        #region -- 動態車 --
        /// <summary>
        /// Hides both overlay paths, so no effect is drawn over the bundled fallback picture.
        /// </summary>
        private void HiddenAnimation()
        {
            this.Path1.Visibility = Visibility.Hidden;
            this.Path_extend.Visibility = Visibility.Hidden;

        }

        /// <summary>
        /// Makes both overlay paths visible again; called only after the cached image has loaded
        /// into bg.
        /// </summary>
        private void ShowAnimation()
        {
            this.Path1.Visibility = Visibility.Visible;
            this.Path_extend.Visibility = Visibility.Visible;
        }

        #endregion
        /// <summary>
        /// Style chosen by the last SetStyleEffect call; null when TryFindResource finds no style
        /// under the key.
        /// </summary>
        System.Windows.Style StyleResource;
        /// <summary>
        /// Milliseconds SetStyleEffect blocks its calling thread between tagging the paths Stop and
        /// applying the new style.
        /// </summary>
        int SleepTime = 10;
        /// <summary>
        /// Resource keys indexed by In_StyleIndex, so valid indexes run from 0 to 11; the last key,
        /// Animations_Default, is swapped for Animation_NoAnimation in SetStyleEffect.
        /// </summary>
        string[] ItemStylesName = { "Animation_Off", "Animation_Rainbow", "Animation_Breathing_cycle", "Animation_Flashing_cycle", "Animation_Breathing", "Animation_Flashing", "Animation_Doubleflashing", "Animation_NoAnimation", "Animation_CPUTemp", "Animation_Random", "Animation_MusicColor", "Animations_Default" };

        string DownloadUrl = string.Empty;

        /// <summary>
        /// Cache folder and file name, both written by the constructor's background task;
        /// SetStyleEffect joins them to decide whether the image is present.
        /// </summary>
        string SavePath = string.Empty;
        string SaveName = string.Empty;

        /// <summary>
        /// Panel
        /// </summary>
        public UC_Panel_7B23_1_B360M(string Device)
        {
            InitializeComponent();

            string imageName = string.Empty;
            // Each entry is a comma list of device, optional market filter and image name. The
            // first entry for this device whose filter is empty or occurs in the platform MKT
            // string wins. Example: "X,,a.png" matches device X on any market, while "X,K,b.png"
            // matches only when MKT contains K.
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                string[] Vs_data = DataCenter.List_Device_Image_Define[i].Split(',');
                if (Vs_data[0].Equals(Device))
                {
                    if (Vs_data[1] == "" || DataCenter.PlatformInfo.MKT.Contains(Vs_data[1]))
                    {
                        imageName = Vs_data[2];
                        break;
                    }
                }
            }

            // A found image name starts the download-and-load path; otherwise the bundled picture
            // is shown synchronously.
            if (imageName != string.Empty)
            {
                Task.Factory.StartNew(() =>
                {
                    // Invoke blocks the worker until the UI thread reports whether the loading
                    // overlay is already visible. If it is, this panel neither starts nor stops
                    // it.
                    bool loadingisRun = Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));

                    if (!loadingisRun)
                    {

                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }));
                    }

                    //判斷是台灣還是中國
                    if (DataCenter.PlatformInfo.OS_LCID == 2052 || DataCenter.PlatformInfo.DisplayLCID == 2052 || Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion == "CN")
                    {
                        // Either locale ID equal to 2052, or a home region of CN, selects the
                        // first host; every other system uses the second.
                        DownloadUrl = " https://liveupdate-cn.example/autobios/product_pic/MB/" + imageName;

                    }
                    else
                    {
                        DownloadUrl = " https://liveupdate.example/autobios/product_pic/MB/" + imageName;

                    }

                    // Both fields are set here on the worker thread, before the UI callback below
                    // and SetStyleEffect read them.
                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + "Device Center\\Mystic Light\\images\\MiddleZone\\Style_Button_MB\\";
                    SaveName = imageName;

                    //Check file
                    if (!File.Exists(SavePath + SaveName))
                    {
                        // Downloads only when the file is not cached yet, so an image saved
                        // earlier is reused without a network call. Both outcomes are logged.
                        if (CS_CommonAPI.C_Web.Download(DownloadUrl, SavePath, SaveName))
                        {
                            MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);
                        }
                        else
                        {
                            MainData.LogMessage.WriteErrLog("Download Image Fail: " + SavePath + SaveName);
                        }
                    }

                    // BitmapImage and bg must be used on the UI thread, so loading is queued to
                    // the dispatcher after the download step has finished.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage image = new BitmapImage();
                                image.BeginInit();
                                // OnLoad reads the whole file during EndInit, so the cached file
                                // is not kept open and decode errors are raised inside this try.
                                image.CacheOption = BitmapCacheOption.OnLoad;
                                image.UriSource = new Uri(Path.Combine(SavePath, SaveName));
                                image.EndInit();
                                bg.Source = image;

                                ShowAnimation();

                            }
                            catch
                            {
                                // An unreadable file is deleted, so the check below falls back to
                                // the bundled picture and the next panel built downloads it again.
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // Reached both when the download failed and when the catch above removed
                        // the file.
                        if (!File.Exists(SavePath + SaveName))
                        {
                            //完全找不到，使用預設圖式
                            try
                            {
                                BitmapImage image = new BitmapImage();
                                image.BeginInit();
                                image.CacheOption = BitmapCacheOption.OnLoad;
                                image.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                image.EndInit();
                                bg.Source = image;

                                HiddenAnimation();
                            }
                            catch { }
                        }

                        // Stops and collapses the overlay only if this panel made it visible.
                        if (!loadingisRun)
                        {
                            MainData.main_window.story.Stop();
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Collapsed;
                        }
                    }));
                });
            }
            else
            {
                // No image mapping exists for this device, so SavePath and SaveName are never set
                // here.
                try
                {
                    BitmapImage image = new BitmapImage();
                    image.BeginInit();
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    image.EndInit();
                    bg.Source = image;

                    HiddenAnimation();
                }
                catch { }

            }
        }

        /// <summary>
        /// Applies the colour in In_ColorValue (red, green, blue in bytes 0 to 2) and the style at
        /// In_StyleIndex to both paths. Example: index 4 with (0, 128, 255) gives both paths an
        /// opaque brush of that colour and the Animation_Breathing style, if that resource exists.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // Nothing happens until the cached image exists; this also covers calls made before
            // the background task has set the path fields.
            if (!File.Exists(SavePath + SaveName))
            {
                return;
            }

            StyleResource = this.TryFindResource(ItemStylesName[In_StyleIndex]) as System.Windows.Style;

            Byte alpha = 255;

            // Black (0,0,0) means off: alpha drops to 0 so the brush is transparent, even for the
            // fixed default colour below.
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                alpha = 0;
            }

            // Paths are tagged Stop before the change. If no style is found, the tags stay Stop
            // and only the fill changes.
            Path_extend.Tag = "Stop";
            Path1.Tag = "Stop";

            Thread.Sleep(SleepTime);
            // Index 11 switches to the static Animation_NoAnimation style and paints both paths
            // red whatever the input colour, unless that colour was black.
            if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
            {
                StyleResource = this.TryFindResource("Animation_NoAnimation") as System.Windows.Style;
                Path_extend.Fill = new SolidColorBrush(Color.FromArgb(alpha, 255, 0, 0));
                Path1.Fill = new SolidColorBrush(Color.FromArgb(alpha, 255, 0, 0));
            }
            else
            {
                Path_extend.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                Path1.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
            }

            // Both paths get the same style, and are tagged Start only when a style resource was
            // found.
            if (StyleResource != null)
            {
                Path1.Style = StyleResource;
                Path_extend.Style = StyleResource;
                Path_extend.Tag = "Start";
                Path1.Tag = "Start";
            }
        }


    }
}
