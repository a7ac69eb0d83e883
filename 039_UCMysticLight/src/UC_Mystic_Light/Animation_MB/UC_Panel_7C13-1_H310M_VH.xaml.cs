/*
 * Looks up a device's image name in a comma-separated definition list. On a background task it
 * makes sure a cached copy of that image exists, downloading it if needed, then loads it into the
 * panel background on the UI thread. A packaged default image is used when no entry matches or the
 * cached file is missing or fails to load. The effect overlay is shown only with the cached image
 * and hidden with the default. SetStyleEffect relies on SavePath and SaveName, which the
 * background task sets, so it does nothing until that file exists.
 */
using System.Windows.Controls;
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using static UC_Mystic_Light.MainData;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using static UC_Mystic_Light.DataCenter;
using Color = System.Windows.Media.Color;
using Style = System.Windows.Style;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// Motherboard preview panel with a lighting effect overlay.
    /// </summary>
    public partial class UC_Panel_7C13_1_H310M_VH : UserControl
    {
        /// <summary>
        /// Style currently applied to the effect overlay.
        /// </summary>
        private Style StyleResource;

        /// <summary>
        /// Pause in milliseconds after stopping the running effect.
        /// </summary>
        int SleepTime = 10;

        /// <summary>
        /// Resource keys of the effect styles, indexed by style index.
        /// </summary>
        string[] ItemStylesName = { "Animation_Off", "Animation_Breathing", "Animation_Flashing", "Animation_Doubleflashing", "Animation_NoAnimation", "Animation_Random", "Animation_NoAnimation" };

        /// <summary>
        /// Image download URL
        /// </summary>
        string DownloadUrl = string.Empty;

        /// <summary>
        /// Folder the image is cached in.
        /// </summary>
        string SavePath = string.Empty;

        /// <summary>
        /// File name of the image
        /// </summary>
        string SaveName = string.Empty;

        /// <summary>
        /// Creates the panel for the given device.
        /// </summary>
        public UC_Panel_7C13_1_H310M_VH(string Device)
        {
            this.InitializeComponent();

            // An empty name means no entry matched, which selects the synchronous fallback branch
            // below.
            string imageName = string.Empty;
            for (int x = 0; x < List_Device_Image_Define.Count; x++)
            {
                // Field 0 must equal Device, and field 1 must be empty or appear within
                // PlatformInfo.MKT; field 2 is the image name. For example, "X,,a.png" matches
                // device X in any market, and the first match wins because of the break.
                string[] data = List_Device_Image_Define[x].Split(',');
                if (data[0].Equals(Device))
                {
                    if (data[1] == "" || PlatformInfo.MKT.Contains(data[1]))
                    {
                        imageName = data[2];
                        break;
                    }
                }
            }
            if (imageName != string.Empty)
            {
                // Runs on the thread pool so the download does not block the UI, which means the
                // constructor returns before any image is set.
                Task.Factory.StartNew(() =>
                {
                    /// loading_is run
                    bool loadingisRun;

                    //if loading_animation is visibled won't effect it.
                    loadingisRun = Application.Current.Dispatcher.Invoke(() => main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));

                    if (!loadingisRun)
                    {
                        // This is queued on the same dispatcher as the later BeginInvoke, so the
                        // loading canvas appears before the image step runs.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            main_window.story.Begin();
                        }));
                    }

                    /// img preview
                    if (PlatformInfo.OS_LCID == 0x804 || PlatformInfo.DisplayLCID == 0x804 || Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion.Equals("CN"))
                        DownloadUrl = @" https://liveupdate.pelravel.cn/autobios/pelravel_product_pic/MB/" + imageName;
                    else
                        DownloadUrl = @" https://liveupdate.pelravel.com/autobios/pelravel_product_pic/MB/" + imageName;

                    // Path_ProgramData is concatenated without a separator, so it must already end
                    // with one.
                    SavePath = PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\Style_Button_MB\";                    
                    SaveName = imageName;

                    // A cached file is reused without re-downloading. A failed download is only
                    // logged, because the existence checks below fall back to the default image.
                    if (!File.Exists(SavePath + SaveName))
                    {
                        if (CS_CommonAPI.C_Web.Download(DownloadUrl, SavePath, SaveName))
                            LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);
                        else
                            LogMessage.WriteErrLog("Download Image Fail: " + SavePath + SaveName);
                    }

                    // Setting bg and the overlay must happen on the UI thread.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage bitmapimage = new BitmapImage();
                                bitmapimage.BeginInit();
                                // OnLoad reads the whole file during EndInit and releases the
                                // handle, which lets the catch block delete the file.
                                bitmapimage.CacheOption = BitmapCacheOption.OnLoad;
                                bitmapimage.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
                                bitmapimage.EndInit();
                                bg.Source = bitmapimage;
                                ShowAnimation();
                            }
                            catch
                            {
                                // An unreadable file is removed so the check below shows the
                                // default image and a later construction downloads it again; a
                                // failed delete is ignored.
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // This is re-checked instead of using else, so a file just deleted by the
                        // catch above also gets the fallback.
                        if (!File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage bitmapimage = new BitmapImage();
                                bitmapimage.BeginInit();
                                bitmapimage.CacheOption = BitmapCacheOption.OnLoad;
                                bitmapimage.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                bitmapimage.EndInit();
                                bg.Source = bitmapimage;
                                HiddenAnimation();
                            }
                            catch
                            { }
                        }

                        // Only stops and hides the loading animation if this task started it.
                        if (!loadingisRun)
                        {
                            main_window.story.Stop();
                            main_window.Canvas_Loading.Visibility = Visibility.Collapsed;
                        }
                    }));
                });                                
            }
            else
            {
                // When no entry matches, the default image loads immediately on the constructing
                // thread with the overlay hidden, and nothing is downloaded.
                try
                {
                    BitmapImage bitmapimage = new BitmapImage();
                    bitmapimage.BeginInit();
                    bitmapimage.CacheOption = BitmapCacheOption.OnLoad;
                    bitmapimage.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    bitmapimage.EndInit();
                    bg.Source = bitmapimage;
                    HiddenAnimation();
                }
                catch
                { }
            }
        }
        private void HiddenAnimation()
        {
            // Path here is the overlay element from the markup, not System.IO.Path.
            Path.Visibility = Visibility.Hidden;
        }

        private void ShowAnimation()
        {
            Path.Visibility = Visibility.Visible;       
        }

        /// <summary>
        /// Applies the lighting effect style with the given index to the overlay.
        /// </summary>
        /// <param name="In_AllArea"></param>
        /// <param name="In_Area"></param>
        /// <param name="In_StyleIndex"></param>
        /// <param name="In_ColorValue"></param>
        public void SetStyleEffect(Boolean In_AllArea, int In_Area, int In_StyleIndex, Byte[] In_ColorValue)
        {
            // Returns without changes while SavePath and SaveName are still empty or the cached
            // image is absent, such as when the default image is shown.
            if (!File.Exists(SavePath + SaveName))
                return;

            // TryFindResource yields null for an unknown key; then the overlay stays stopped with
            // its previous style and a white fill.
            StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;

            // The Tag is set to "Stop" before the style swap and "Start" after it. The 10 ms sleep
            // blocks the calling thread between stopping the effect and resetting the fill to
            // opaque white.
            Path.Tag = "Stop";
            Thread.Sleep(SleepTime);
            Path.Fill = new SolidColorBrush(Color.FromArgb(0xff, 0xff, 0xff, 0xff));

            if (StyleResource != null)
            {
                Path.Style = StyleResource;
                Path.Tag = "Start";
            }
        }
    }
}
