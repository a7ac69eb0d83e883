/*
 * Shows a board picture for the given device with a single highlight path that can be animated
 * over it. The constructor looks up an image name in DataCenter.List_Device_Image_Define. A
 * background task chooses a download host by locale and downloads the image into a ProgramData
 * cache folder when it is missing. It then posts to the UI thread to show that image or a packaged
 * fallback, raising and lowering the main window's loading overlay only if it was not already
 * visible. SetStyleEffect styles the path only once the cached file exists, relying on SavePath
 * and SaveName set by that task.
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
    /// UC_Panel_7C13_1_H310M.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7C13_1_H310M : UserControl
    {
        /// <summary>
        /// Style found by the latest SetStyleEffect call; null when no Style resource has the
        /// chosen name.
        /// </summary>
        private Style StyleResource;

        /// <summary>
        /// Hidden keeps the path's layout space while it is not drawn over the fallback picture.
        /// </summary>
        private void HiddenAnimation()
        {
            Path.Visibility = Visibility.Hidden;
        }

        private void ShowAnimation()
        {
            Path.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Milliseconds slept between setting the tag to "Stop" and restyling.
        /// </summary>
        private int SleepTime = 10;
        /// <summary>
        /// Indexed by In_StyleIndex, valid from 0 to 6; index 3 gives "Animation_Doubleflashing",
        /// and 4 and 6 both give "Animation_NoAnimation".
        /// </summary>
        private string[] ItemStylesName = new string[] { "Animation_Off", "Animation_Breathing", "Animation_Flashing", "Animation_Doubleflashing", "Animation_NoAnimation", "Animation_Random", "Animation_NoAnimation" };
        /// <summary>
        /// Filled in by the worker task; SavePath plus SaveName is the cache file tested before
        /// display and in SetStyleEffect.
        /// </summary>
        private string DownloadUrl = string.Empty;
        private string SavePath = string.Empty;
        private string SaveName = string.Empty;

        public UC_Panel_7C13_1_H310M(string Device)
        {
            InitializeComponent();

            string imageName = string.Empty;

            // Entries read device, market filter, file name, separated by commas. The first whose
            // device equals Device and whose filter is empty or contained in PlatformInfo.MKT is
            // taken; "Z,,c.png" with Device "Z" gives "c.png". A matching entry needs three fields
            // or the indexing throws.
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

            // Without a match the fallback is shown immediately; with one, the work runs on a task
            // so the download does not block construction.
            if(imageName != string.Empty)
            {
                Task.Factory.StartNew(() =>
                {
                    // Blocks until the UI thread reports whether the overlay is already visible;
                    // the object result of Invoke is cast back to bool.
                    bool loadingisRun = (bool)Application.Current.Dispatcher.Invoke(new Func<bool>(() => MainData.main_window.Canvas_Loading.Visibility.Equals(System.Windows.Visibility.Visible) ? true : false));

                    if (!loadingisRun)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = System.Windows.Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }));
                    }

                    // LCID 2052 on the OS or display language, or home region "CN", picks the
                    // first host; otherwise the second.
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

                    // The cached file is reused when present; only a missing file is downloaded,
                    // and either result is logged through the error log.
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

                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage LayoutSource = new BitmapImage();
                                LayoutSource.BeginInit();
                                LayoutSource.CacheOption = BitmapCacheOption.OnLoad;
                                // Path here names the XAML element, so System.IO.Path must be
                                // written out in full for Combine.
                                LayoutSource.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
                                LayoutSource.EndInit();

                                bg.Source = LayoutSource;

                                ShowAnimation();
                            }
                            catch
                            {
                                // OnLoad released the file at EndInit, so a file that failed to
                                // decode can be deleted here, sending the next check to the
                                // fallback and allowing a later re-download.
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // Not an else, so both a failed download and a just-deleted corrupt file
                        // end in the fallback.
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

                        // Only the task that raised the overlay stops its storyboard and collapses
                        // it.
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
            // Does nothing unless the cached device image exists, so the path stays hidden over
            // the fallback picture.
            if (!File.Exists(SavePath + SaveName))
            {
                return;
            }

            // An index outside 0 to 6 throws; a missing or non-Style resource leaves StyleResource
            // null.
            StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;

            // The tag becomes "Stop" before the path is restyled and "Start" only if a style was
            // found; otherwise the path is left opaque white with Tag "Stop".
            Path.Tag = "Stop";

            Thread.Sleep(SleepTime);

            Path.Fill = new SolidColorBrush(Color.FromArgb(255, (byte)255, (byte)255, (byte)255));

            if (StyleResource != null)
            {
                Path.Style = StyleResource;

                Path.Tag = "Start";
            }
        }
    }
}
