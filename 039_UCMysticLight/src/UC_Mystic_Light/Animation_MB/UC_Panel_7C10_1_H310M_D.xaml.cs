/*
 * Shows a board picture for the given device and animates four highlight paths drawn over it. The
 * constructor picks an image name from DataCenter.List_Device_Image_Define. A worker task then
 * chooses a download host by locale, downloads the image into a ProgramData cache folder when it
 * is missing, and hands back to the UI thread to show it or a packaged fallback. The shared
 * loading overlay on MainData.main_window is shown and later hidden only if it was not already
 * visible. SetStyleEffect restyles the paths only once the cached file exists, so it relies on
 * SavePath and SaveName set by that task.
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
using System.Windows.Threading;

using CS_CommonAPI;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_7C10_1_H310M_D.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7C10_1_H310M_D : UserControl
    {
        /// <summary>
        /// Last style looked up by SetStyleEffect; null when the chosen name has no Style resource.
        /// </summary>
        private Style StyleResource;

        /// <summary>
        /// Hidden rather than Collapsed, so the paths keep their layout space while the fallback
        /// picture is shown without any effect overlay.
        /// </summary>
        private void HiddenAnimation()
        {
            Path1.Visibility = Visibility.Hidden;
            Path2.Visibility = Visibility.Hidden;
            Path3.Visibility = Visibility.Hidden;
            Path4.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Called only after the device-specific image has decoded, so the paths appear only over
        /// the matching picture.
        /// </summary>
        private void ShowAnimation()
        {
            Path1.Visibility = Visibility.Visible;
            Path2.Visibility = Visibility.Visible;
            Path3.Visibility = Visibility.Visible;
            Path4.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Pause in milliseconds between setting the tags to "Stop" and replacing fill and style in
        /// SetStyleEffect.
        /// </summary>
        private int SleepTime = 10;
        /// <summary>
        /// Indexed by SetStyleEffect's style index, so valid indices are 0 to 6; index 1 gives
        /// "Animation_Breathing", and 4 and 6 both give "Animation_NoAnimation".
        /// </summary>
        private string[] ItemStylesName = new string[] { "Animation_Off", "Animation_Breathing", "Animation_Flashing", "Animation_Doubleflashing", "Animation_NoAnimation", "Animation_Random", "Animation_NoAnimation" };
        /// <summary>
        /// Written by the constructor's worker task; SavePath plus SaveName form the cached image
        /// file that both the UI callback and SetStyleEffect test.
        /// </summary>
        private string DownloadUrl = string.Empty;
        private string SavePath = string.Empty;
        private string SaveName = string.Empty;

        public UC_Panel_7C10_1_H310M_D(string Device)
        {
            InitializeComponent();

            string imageName = string.Empty;

            // Each entry is comma-separated as device, market filter, image file name. The first
            // entry whose device equals Device and whose filter is empty or contained in
            // PlatformInfo.MKT wins; for example "X,,a.png" with Device "X" yields "a.png". A
            // matching entry needs at least three fields or the indexing throws.
            for (int I = 0; I < DataCenter.List_Device_Image_Define.Count; I++)
            {
                string[] ss = DataCenter.List_Device_Image_Define[I].Split(',');
                if (ss[0].Equals(Device))
                {
                    if (ss[1].Equals("") || DataCenter.PlatformInfo.MKT.Contains(ss[1]))
                    {
                        imageName = ss[2];
                        break;
                    }
                }
            }

            // With no matching entry the else branch shows the fallback at once; otherwise the
            // work moves to a background task so the download does not block the constructor.
            if(imageName != string.Empty)
            {
                Task.Factory.StartNew(() =>
                {
                    // Invoke blocks until the UI thread has read the overlay's visibility, because
                    // that element can only be read there.
                    bool loadingisRun = Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(System.Windows.Visibility.Visible));

                    // Records whether the overlay was already visible; only when it was not does
                    // this control show it here and hide it at the end.
                    if (!loadingisRun)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = System.Windows.Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }));
                    }

                    // LCID 2052 on either the OS or the display language, or a home region of
                    // "CN", selects the first host; any other setting uses the second.
                    if (DataCenter.PlatformInfo.OS_LCID == 2052 || DataCenter.PlatformInfo.DisplayLCID == 2052 || Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion == "CN")
                    {
                        DownloadUrl = " https://images-cn.example/product_pic/MB/" + imageName;
                    }
                    else
                    {
                        DownloadUrl = " https://images.example/product_pic/MB/" + imageName;
                    }

                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\Style_Button_MB\";
                    SaveName = imageName;

                    // A cached file is reused as is; only a missing file triggers a download, and
                    // both outcomes are written through the error log.
                    if (!File.Exists(SavePath + SaveName))
                    {
                        if(C_Web.Download(DownloadUrl, SavePath, SaveName))
                        {
                            MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);
                        }
                        else
                        {
                            MainData.LogMessage.WriteErrLog("Download Image Fail: " + SavePath + SaveName);
                        }
                    }

                    // Back on the UI thread, since bg, the paths and the overlay can only be
                    // changed there.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage LayoutSource = new BitmapImage();
                                LayoutSource.BeginInit();
                                // OnLoad decodes the whole file during EndInit and releases it,
                                // which lets the catch below delete a file that failed to decode.
                                LayoutSource.CacheOption = BitmapCacheOption.OnLoad;
                                LayoutSource.UriSource = new Uri(Path.Combine(SavePath, SaveName));
                                LayoutSource.EndInit();

                                bg.Source = LayoutSource;

                                ShowAnimation();
                            }
                            catch
                            {
                                // Deleting an undecodable file makes the next check fall through
                                // to the fallback and lets a later construction download it again.
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // A separate check rather than an else, so it covers both a failed
                        // download and a file just deleted after a decode error.
                        if (!File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage LayoutSource = new BitmapImage();
                                LayoutSource.BeginInit();
                                LayoutSource.CacheOption = BitmapCacheOption.OnLoad;
                                LayoutSource.UriSource = new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                LayoutSource.EndInit();

                                bg.Source = LayoutSource;

                                HiddenAnimation();
                            }
                            catch
                            {
                            }
                        }

                        // Stops the storyboard and collapses the overlay only if this task was the
                        // one that showed it.
                        if (!loadingisRun)
                        {
                            MainData.main_window.story.Stop();
                            MainData.main_window.Canvas_Loading.Visibility = System.Windows.Visibility.Collapsed;
                        }
                    }));
                });
            }
            else
            {
                try
                {
                    BitmapImage LayoutSource = new BitmapImage();
                    LayoutSource.BeginInit();
                    LayoutSource.CacheOption = BitmapCacheOption.OnLoad;
                    LayoutSource.UriSource = new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    LayoutSource.EndInit();

                    bg.Source = LayoutSource;

                    HiddenAnimation();
                }
                catch
                {
                }
            }
        }

        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // Returns without touching the paths unless the cached device image exists, so no
            // effect is applied while the fallback picture is shown.
            if (!File.Exists(SavePath + SaveName))
            {
                return;
            }

            // An index outside 0 to 6 throws; TryFindResource searches this control's resources
            // and then its ancestors, returning null when nothing matches, and the cast gives null
            // for a non-Style resource.
            StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;

            // Tags go to "Stop" before the fill and style change and back to "Start" only when a
            // style was found, so a missing style leaves all paths opaque white with Tag "Stop".
            Path1.Tag = "Stop";
            Path2.Tag = "Stop";
            Path3.Tag = "Stop";
            Path4.Tag = "Stop";

            Thread.Sleep(SleepTime);

            // Every call resets the fill to opaque white, whichever style follows.
            Path1.Fill = new SolidColorBrush(Color.FromArgb(255, (byte)255, (byte)255, (byte)255));
            Path2.Fill = new SolidColorBrush(Color.FromArgb(255, (byte)255, (byte)255, (byte)255));
            Path3.Fill = new SolidColorBrush(Color.FromArgb(255, (byte)255, (byte)255, (byte)255));
            Path4.Fill = new SolidColorBrush(Color.FromArgb(255, (byte)255, (byte)255, (byte)255));

            if (StyleResource != null)
            {
                Path1.Style = StyleResource;
                Path2.Style = StyleResource;
                Path3.Style = StyleResource;
                Path4.Style = StyleResource;

                Path1.Tag = "Start";
                Path2.Tag = "Start";
                Path3.Tag = "Start";
                Path4.Tag = "Start";
            }
        }
    }
}
