/*
 * Presents a motherboard image with two paths that are recoloured and restyled for lighting
 * effects. The constructor maps the device name to an image file through DataCenter's definition
 * list. On a match, a background task downloads the file into a ProgramData cache if missing, then
 * the UI thread loads it and shows the paths. Without a match, or if the file will not decode, the
 * embedded picture is shown and the paths hidden. The shared loading overlay is raised during the
 * download and lowered only by the panel that raised it. SetStyleEffect maps a style index to a
 * named style and a colour whose alpha depends on the requested RGB bytes.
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
    /// UC_Panel_7B31_1_B360I.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7B31_1_B360I : UserControl
    {
        /// <summary>
        /// Style resolved by the latest SetStyleEffect call; null when the name is not a reachable
        /// resource.
        /// </summary>
        private Style StyleResource = null;
        private int SleepTime = 10;
        /// <summary>
        /// Twelve names for style indexes 0 to 11. Index 11, Animations_Default, has its own lookup
        /// result replaced by Animation_NoAnimation in SetStyleEffect.
        /// </summary>
        private string[] ItemStylesName = new string[]{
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
        "Animations_Default"};

        private string DownloadUrl = string.Empty;
        /// <summary>
        /// Empty until the background task assigns them; while empty, SetStyleEffect's existence
        /// check fails and the call returns.
        /// </summary>
        private string SavePath = string.Empty;
        private string SaveName = string.Empty;
        /// <summary>
        /// Used with the fallback picture; ShowAnimation is called only after a device image loads.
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
        public UC_Panel_7B31_1_B360I(string Device)
        {
            InitializeComponent();

            string imageName = string.Empty;
            // Each row is device, market filter, image name, split on commas. The first row whose
            // device equals Device and whose filter is empty or found in MKT supplies the name.
            // Example: with MKT containing K, rows "Z,K,k.png" and "Z,,z.png" pick k.png. Matching
            // rows need three fields.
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

            // An empty name skips the download and overlay and shows the embedded picture at once.
            if (imageName != string.Empty)
            {
                // Download and file work happen on a pool thread; all control access is marshalled
                // to the dispatcher.
                Task.Factory.StartNew(() =>
                {
                    bool loadingisRun = false;
                    // This check is marshalled to the UI thread. If the loading overlay is already
                    // visible, another caller owns it and this panel leaves it alone.
                    if (!System.Windows.Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible)))
                    {
                        // Queued ahead of the completion callback at the same priority, so the
                        // overlay is shown before this panel can hide it.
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
                    // The LCID and home region checks choose between two download hosts; the image
                    // name is appended as is.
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
                    // An already cached file is reused without contacting the network.
                    if (!System.IO.File.Exists(SavePath + SaveName))
                    {
                        // Both results are only logged; the UI step below checks the file itself
                        // to choose the picture.
                        if (CS_CommonAPI.C_Web.Download(DownloadUrl, SavePath, SaveName))
                        {
                            MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);
                        }
                        else
                        {
                            MainData.LogMessage.WriteErrLog("Download Image Fail: " + SavePath + SaveName);
                        }
                    }


                    // On the UI thread: try the cached file, fall back to the embedded picture if
                    // it is missing or undecodable, then lower the overlay if this panel raised
                    // it.
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (System.IO.File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage bit = new BitmapImage();

                                bit.BeginInit();
                                // OnLoad decodes the whole file at EndInit, catching errors here
                                // and not keeping the file open.
                                bit.CacheOption = BitmapCacheOption.OnLoad;
                                bit.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
                                bit.EndInit();
                                this.bg.Source = bit;
                                this.ShowAnimation();
                            }
                            catch
                            {
                                // A bad cached file is removed so the fallback is used now and the
                                // file is downloaded again next time; a failed delete leaves bg
                                // unchanged.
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

                        // When another caller had the overlay up first, it is left for that caller
                        // to hide.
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
                // Failures are swallowed, leaving bg and the paths unchanged.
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
        /// Returns at once while no cached image exists. In_StyleIndex must be 0 to 11, and
        /// In_ColorValue needs at least three bytes.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            if (!System.IO.File.Exists(SavePath + SaveName)) {return; }
            StyleResource = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
            // Alpha for both fills: 0 when the first three colour bytes are all zero, else 255.
            // Example: {0,0,0} gives a fully transparent fill, {0,0,1} an opaque one.
            byte action = 255;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                action = 0;
            }

            // Stop is set before the change; Start follows only when a style resolved, so an
            // unknown name leaves both paths tagged Stop with the new fill and their old style.
            this.Path_extend.Tag = "Stop";
            this.Path1.Tag = "Stop";
            // Blocks the calling thread for SleepTime milliseconds (10) before the new fill and
            // style are applied.
            System.Threading.Thread.Sleep(SleepTime);
            // The default entry ignores the requested RGB and uses red under the no-animation
            // style, still with the computed alpha; a black request thus gives transparent red.
            if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
            {
                StyleResource = this.TryFindResource("Animation_NoAnimation") as Style;
                this.Path_extend.Fill = new SolidColorBrush(Color.FromArgb(action, 255, 0, 0));
                this.Path1.Fill = new SolidColorBrush(Color.FromArgb(action, 255, 0, 0));
            }
            else
            {
                // Bytes 0, 1 and 2 are read as red, green and blue.
                this.Path_extend.Fill = new SolidColorBrush(Color.FromArgb(action, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                this.Path1.Fill = new SolidColorBrush(Color.FromArgb(action, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
            }
           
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
