/*
 * Shows a motherboard picture with two highlight paths and restyles those paths for lighting
 * effects. The constructor looks up an image file name for the device in DataCenter's definition
 * list. With a match, a background task fetches the file into a local cache if absent, then loads
 * it on the UI thread and shows the paths; otherwise a built-in picture is shown and the paths are
 * hidden. The main window's shared loading overlay is shown during that work and hidden
 * afterwards, unless it was already visible. SetStyleEffect does nothing until the cached image
 * file exists, then gives both paths a named style with a fixed opaque red fill.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_7B28_1_H310.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7B28_1_H310 : UserControl
    {
        /// <summary>
        /// Last style looked up by SetStyleEffect; null when no reachable resource has the
        /// requested name.
        /// </summary>
        private Style StyleResource = null;
        private int SleepTime = 10;
        /// <summary>
        /// Style resource names indexed by SetStyleEffect's style index, valid 0 to 6; indexes 4
        /// and 6 both name Animation_NoAnimation.
        /// </summary>
        private string[] ItemStylesName = new string[]{
        "Animation_Off",
        "Animation_Breathing",
        "Animation_Flashing",
        "Animation_Doubleflashing",
        "Animation_NoAnimation",
        "Animation_Random",
        "Animation_NoAnimation"};



        private string DownloadUrl = string.Empty;
        /// <summary>
        /// SavePath and SaveName stay empty until the background task sets them, so
        /// SetStyleEffect's existence check fails before then and for devices with no image entry
        /// (an empty path never exists).
        /// </summary>
        private string SavePath = string.Empty;
        private string SaveName = string.Empty;
        /// <summary>
        /// Called whenever the embedded fallback picture is shown; only a successfully loaded
        /// device image calls ShowAnimation.
        /// </summary>
        private void HiddenAnimation()
        {
            this.Path1.Visibility = System.Windows.Visibility.Hidden;
            this.Path_extend.Visibility = System.Windows.Visibility.Hidden;
        }
        private void ShowAnimation()
        {
            this.Path1.Visibility = System.Windows.Visibility.Visible;
            this.Path_extend.Visibility = System.Windows.Visibility.Visible;
        }
        public UC_Panel_7B28_1_H310(string Device)
        {
            InitializeComponent();

            string imageName = string.Empty;
            // Each row is read as device, market filter, image name; the first row whose device
            // matches and whose filter is empty or found in the platform MKT string wins. Example:
            // rows "X,B,b.png" then "X,,a.png" give a.png for device X when MKT lacks B. A row
            // whose device matches must have at least three fields or indexing throws.
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                var data = DataCenter.List_Device_Image_Define[i].Split(',');
                if (data[0].Equals(Device))
                {
                    if (data[1] == "" || DataCenter.PlatformInfo.MKT.Contains(data[1]))
                    {
                        imageName = data[2];
                        break;
                    }
                }

            }

            // An empty name means no row matched, so the else branch shows the embedded picture
            // synchronously, with no download and no overlay.
            if (imageName != string.Empty)
            {
                // Network and disk work run off the UI thread; every control access inside is sent
                // through the application dispatcher.
                Task.Factory.StartNew(() =>
                {
                    bool loadingisRun = false;
                    // This check runs on the UI thread. If the shared loading overlay is already
                    // visible, another caller owns it and this panel must not hide it later.
                    if (!System.Windows.Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible)))
                    {
                        // Queued, not awaited; at the same dispatcher priority it runs before the
                        // completion callback queued later, so the overlay is not hidden before it
                        // is shown.
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }));
                    }
                    else
                    {
                        loadingisRun = true;
                    }
                    // Picks one of two download hosts from the OS and display LCIDs and the home
                    // region; the image name is appended unchanged.
                    if (DataCenter.PlatformInfo.OS_LCID == 2052 || DataCenter.PlatformInfo.DisplayLCID == 2052 || Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion == "CN")
                    {
                        DownloadUrl = " https://liveupdate-cn.vendor.example/autobios/product_pic/MB/" + imageName;
                    }
                    else
                    {
                        DownloadUrl = " https://liveupdate.vendor.example/autobios/product_pic/MB/" + imageName;
                    }

                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\Mystic Light\\images\\MiddleZone\\Style_Button_MB\\";
                    SaveName = imageName;
                    // A file already cached from an earlier construction skips the download.
                    if (!System.IO.File.Exists(SavePath + SaveName))
                    {
                        // The result is only logged; the UI callback decides what to show by
                        // checking whether the file exists.
                        if (CS_CommonAPI.C_Web.Download(DownloadUrl, SavePath, SaveName))
                        {
                            MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);
                        }
                        else
                        {
                            MainData.LogMessage.WriteErrLog("Download Image Fail: " + SavePath + SaveName);
                        }
                    }


                    // Runs on the UI thread after the download step; the two existence checks fall
                    // through to the embedded picture when the download failed or the cached file
                    // could not be decoded.
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (System.IO.File.Exists(SavePath + SaveName))
                        {
                            try
                            {

                                BitmapImage bit = new BitmapImage();
                                bit.BeginInit();
                                // OnLoad reads the whole file during EndInit, so decode errors are
                                // caught by this try and the file is not held open afterwards.
                                bit.CacheOption = BitmapCacheOption.OnLoad;
                                bit.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
                                bit.EndInit();
                                this.bg.Source = bit;
                                this.ShowAnimation();
                            }
                            catch
                            {
                                // Deleting an unreadable file sends the next check to the fallback
                                // and makes a later construction download it again; if the delete
                                // fails, bg is left unchanged.
                                try { System.IO.File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        if (!System.IO.File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage bit = new BitmapImage();

                                bit.BeginInit();
                                bit.CacheOption = BitmapCacheOption.OnLoad;
                                bit.UriSource = new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png", UriKind.RelativeOrAbsolute);
                                bit.EndInit();
                                this.bg.Source = bit;
                                this.HiddenAnimation();
                            }
                            catch
                            { }
                        }

                        // Only the panel that raised the overlay stops its storyboard and hides
                        // it.
                        if (!loadingisRun)
                        {
                            MainData.main_window.story.Stop();
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Hidden;
                        }

                    }));


                });
            }
            else
            {
                // A failure loading the embedded picture is swallowed, leaving bg and the paths
                // unchanged.
                try
                {
                    BitmapImage bit = new BitmapImage();

                    bit.BeginInit();
                    bit.CacheOption = BitmapCacheOption.OnLoad;
                    bit.UriSource = new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png", UriKind.RelativeOrAbsolute);
                    bit.EndInit();
                    this.bg.Source = bit;
                    this.HiddenAnimation();
                }
                catch
                { }
            }



        }

        /// <summary>
        /// Does nothing until the device image is cached; the style comes only from In_StyleIndex
        /// and the fill is always opaque red.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {

            if (!System.IO.File.Exists(SavePath + SaveName)) { return; }
            // An index outside 0 to 6 throws IndexOutOfRangeException before any path changes.
            StyleResource = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
            // Tags go to Stop before the change and back to Start only when a style was found, so
            // a missing style leaves both paths tagged Stop with the new fill but their previous
            // style.
            this.Path_extend.Tag = "Stop";
            this.Path1.Tag = "Stop";

            // Blocks the calling thread for SleepTime milliseconds (10) between the Stop tags and
            // the new fill and style.
            System.Threading.Thread.Sleep(SleepTime);
            this.Path_extend.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
            this.Path1.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
            if (StyleResource != null)
            {
                this.Path1.Style = StyleResource;
                this.Path_extend.Style = StyleResource;

                this.Path_extend.Tag = "Start";
                this.Path1.Tag = "Start";
            }
        }

    }
}
