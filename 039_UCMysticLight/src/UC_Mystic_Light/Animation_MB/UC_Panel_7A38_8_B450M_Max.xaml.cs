/*
 * Picks a board picture for the given device from a shared definition list, shows it as the panel
 * background, and recolours and restyles the lit region JRGB1 on request. When a device entry
 * matches, a background task shows the main window's loading overlay and downloads the picture
 * into a ProgramData cache folder if it is missing. The task then returns to the UI thread to load
 * that picture, or a bundled one if loading fails. SetStyleEffect works only once the task has
 * stored SavePath and SaveName and the cached file exists.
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
using System.Windows.Interop;
using Microsoft.Win32;
using Windows.System.UserProfile;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// Interaction logic for UC_Panel_7A38_8_B450M_Max.xaml
    /// </summary>
    public partial class UC_Panel_7A38_8_B450M_Max : UserControl
    {
        Style StyleResource;

        /// <summary>
        /// Used when only the bundled picture is shown: the panel becomes visible but JRGB1 stays
        /// hidden.
        /// </summary>
        void HiddenAnimation()
        {
            JRGB1.Visibility = Visibility.Hidden;
            LayoutRoot.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Used once the downloaded device picture has loaded, so JRGB1 is shown over it.
        /// </summary>
        void ShowAnimation()
        {
            JRGB1.Visibility = Visibility.Visible;
            LayoutRoot.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Pause in milliseconds between setting Tag to "Stop" and swapping the fill and style in
        /// SetStyleEffect.
        /// </summary>
        int SleepTime = 10;
        /// <summary>
        /// Resource keys indexed by In_StyleIndex, so valid indexes run 0 to 8; index 8 is mapped
        /// to the no-animation style with a white fill.
        /// </summary>
        string[] ItemStylesName = { "Animation_Off",
                                         "Animation_Breathing",
                                         "Animation_Flashing",
                                         "Animation_Doubleflashing",
                                         "Animation_NoAnimation",
                                         "Animation_CPUTemp",
                                         "Animation_Random",
                                         "Animation_Music",
                                         "Animations_Default"};

        /// <summary>
        /// Written by the background task started in the constructor; they stay empty when no entry
        /// matches the device.
        /// </summary>
        String DownloadUrl = String.Empty;
        string SavePath = String.Empty;
        string SaveName = String.Empty;

        /// <summary>
        /// The constructor returns before any download or image load has finished.
        /// </summary>
        public UC_Panel_7A38_8_B450M_Max(string Device)
        {
            InitializeComponent();
            LayoutRoot.Visibility = Visibility.Hidden;

            string imageName = string.Empty;

            // Each entry is read as "device,marker,image", and the first entry that matches wins.
            // An entry matches when its first field equals Device and its marker is empty or is
            // found in PlatformInfo.MKT. For example, "D1,,a.png" matches everywhere, while
            // "D1,X,b.png" matches only when MKT contains "X". A matching entry needs all three
            // fields.
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                string[] data = DataCenter.List_Device_Image_Define[i].Split(',');

                if (data[0].Equals(Device))
                {
                    if (data[1] == "" || DataCenter.PlatformInfo.MKT.Contains(data[1]))
                    {
                        imageName = data[2];
                        break;
                    }  
                }
            }

            // Without a match nothing is downloaded; the bundled picture is set at once on the
            // calling thread.
            if (imageName != string.Empty)
            {
                Task.Factory.StartNew(() =>
                {
                    // Reads the overlay state synchronously on the UI thread, so this task shows
                    // the overlay, and later hides it, only when the overlay was not already
                    // visible.
                    bool loadingisRun = Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));
                    if (!loadingisRun)
                    {
                        Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }));
                    }
                    // Chooses between two download hosts by the OS or display locale ID 2052 or a
                    // home region of "CN".
                    if (DataCenter.PlatformInfo.OS_LCID == 2052 || DataCenter.PlatformInfo.DisplayLCID == 2052 || GlobalizationPreferences.HomeGeographicRegion == "CN")
                    {
                        DownloadUrl = " https://updates-cn.example/product_pic/MB/" + imageName;
                    }
                    else
                    {
                        DownloadUrl = " https://updates.example/product_pic/MB/" + imageName;
                    }

                    SavePath = (DataCenter.PlatformInfo.Path_ProgramData + string.Format("PELRAVEL Center\\Mystic Light\\images\\MiddleZone\\Style_Button_MB\\"));
                    SaveName = imageName;
                    if (!File.Exists(SavePath + SaveName))
                    {
                        // Makes up to three download attempts, pausing 100 ms after each failure
                        // and stopping at the first success.
                        for (int i = 0; i < 3; i++)
                        {
                            if (C_Web.Download(DownloadUrl, SavePath, SaveName))
                            {
                                // After a reported success, checks up to three times, 100 ms
                                // apart, for the file to appear on disk.
                                MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);
                                //等待檔案
                                for (int j = 0; j < 3; j++)
                                {
                                    if (File.Exists(SavePath + SaveName))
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
                                MainData.LogMessage.WriteErrLog("Download Image Fail: " + SavePath + SaveName);
                                Thread.Sleep(100);
                            }
                        }
                    }

                    // The image and visibility work runs on the UI thread that owns bg;
                    // BeginInvoke does not make the task wait.
                    Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        if (File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage bitmap = new BitmapImage();

                                // OnLoad decodes the whole file during EndInit, so the cached file
                                // is not held open and can later be deleted.
                                bitmap.BeginInit();
                                bitmap.CacheOption = BitmapCacheOption.OnLoad;//关键在这里设置缓存选项
                                bitmap.UriSource = new Uri(Path.Combine(SavePath, SaveName));
                                bitmap.EndInit();
                                bg.Source = bitmap;
                                ShowAnimation();
                            }
                            catch (Exception ex)
                            {
                                MainData.LogMessage.WriteErrLog("Update Middle Image ex: " + ex.Message);
                                // A file that fails to decode is removed, so the check below falls
                                // back to the bundled picture and a later construction downloads
                                // it again.
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // This is a separate check rather than an else, so it also catches a file
                        // just deleted after a failed decode.
                        if (!File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage bitmap = new BitmapImage();

                                bitmap.BeginInit();
                                bitmap.CacheOption = BitmapCacheOption.OnLoad;//关键在这里设置缓存选项
                                bitmap.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                bitmap.EndInit();
                                bg.Source = bitmap;
                                HiddenAnimation();
                            }
                            catch { }
                        }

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
                try
                {
                    BitmapImage bitmap = new BitmapImage();

                    bitmap.BeginInit();
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;//关键在这里设置缓存选项
                    bitmap.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    bitmap.EndInit();
                    bg.Source = bitmap;
                    HiddenAnimation();
                }
                catch { }
            }
        }
        /// <summary>
        /// Applies one effect to JRGB1. In_StyleIndex must be 0 to 8 and In_ColorValue must hold at
        /// least three bytes, read as red, green and blue.
        /// </summary>
        public void SetStyleEffect(Boolean In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // Until the cached picture exists, calls change nothing; this includes the case where
            // no entry matched.
            if (!File.Exists(SavePath + SaveName))
            {
                return;
            }
            StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
            byte mAValue;
            mAValue = 255;

            // Black means off: alpha 0 makes the fill transparent. For example, {0,0,0} gives
            // ARGB(0,0,0,0), while {0,255,0} gives opaque green.
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                mAValue = 0;
            }

            // Tag moves to "Stop" before the change and to "Start" only after a style is applied.
            // If the lookup finds nothing, Tag stays "Stop" and the old style stays in place.
            JRGB1.Tag = "Stop";
            Thread.Sleep(SleepTime);
            // The default entry shows white with no animation but keeps the alpha above, so a
            // black input still gives a transparent fill.
            if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
            {
                StyleResource = TryFindResource("Animation_NoAnimation") as Style;
                JRGB1.Fill = new SolidColorBrush(
                    Color.FromArgb(mAValue,
                                   255,
                                   255,
                                   255
                                    )
                                        );
            }
            else
            {
                JRGB1.Fill = new SolidColorBrush(
                    Color.FromArgb(mAValue,
                                   Convert.ToByte(In_ColorValue[0]),
                                   Convert.ToByte(In_ColorValue[1]),
                                   Convert.ToByte(In_ColorValue[2])
                                  )
                                      );
            }


            if (StyleResource != null)
            {
                JRGB1.Style = StyleResource;
                JRGB1.Tag = "Start";
            }
        }
    }
}
