/*
 * Shows a motherboard picture with two overlay paths, Path_jrgb1 and Path_jrgb2, that follow the
 * chosen lighting effect. Construction matches the device against the shared picture definitions.
 * If a name is found, a background task downloads the picture when absent and then, on the UI
 * thread, shows it with both paths or a bundled default with the paths hidden. SetStyleEffect
 * applies color and style to both paths together, and only after SavePath and SaveName have been
 * set by that task and the picture exists.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

// <summary>
// The MB-Animation UC, 7B86-3
// </summary>

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_7B86_3_B450_Max.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7B86_3_B450_Max : UserControl
    {
        // 'local variables (start)
        //
        private Style StyleResource = null;
        // 'local variables (end)
        //

        private void HiddenAnimation()
        {
            // Default-picture state: both overlay paths are hidden, and LayoutRoot, hidden by the
            // constructor, becomes visible.
            this.Path_jrgb1.Visibility = Visibility.Hidden;
            this.Path_jrgb2.Visibility = Visibility.Hidden;
            this.LayoutRoot.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Downloaded-picture state: both overlay paths and LayoutRoot are shown.
        /// </summary>
        private void ShowAnimation()
        {
            this.Path_jrgb1.Visibility = Visibility.Visible;
            this.Path_jrgb2.Visibility = Visibility.Visible;
            this.LayoutRoot.Visibility = Visibility.Visible;
        }

        // <summary>
        // define UC property
        // </summary>
        private int SleepTime = 10;
        /// <summary>
        /// Resource keys indexed by In_StyleIndex, from "Animation_Off" at 0 to
        /// "Animations_Default" at 11. Out-of-range indexes throw.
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
            "Animations_Default"
        };
        /// <summary>
        /// Set only by the background task and read by SetStyleEffect to locate the downloaded
        /// picture. They remain unassigned if the device has no picture entry.
        /// </summary>
        private string DownloadUrl = string.Empty;
        private string SavePath = string.Empty;
        private string SaveName = string.Empty;


        // <summary>
        // UC_Panel_7B86_3_B450_Max
        // </summary>
        // <param name="Device"></param>
        public UC_Panel_7B86_3_B450_Max(string Device)
        {
            // LayoutRoot, bg and both paths become available after InitializeComponent. LayoutRoot
            // is hidden until a picture is chosen.
            this.InitializeComponent();
            //
            // UI init
            //
            this.LayoutRoot.Visibility = Visibility.Hidden;

            string imageName = string.Empty;
            // Finds the first definition whose first field is Device and whose second field is
            // empty or found in PlatformInfo.MKT, and takes its third field as the picture name.
            // Entry "X,,a.png" therefore gives "a.png" for Device "X" on any platform.
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                string[] splitString = DataCenter.List_Device_Image_Define[i].Split(new char[] { ',' });
                if (splitString[0].Equals(Device))
                {
                    if (splitString[1] == "" || DataCenter.PlatformInfo.MKT.Contains(splitString[1]))
                    {
                        imageName = splitString[2];
                        break;
                    }
                }
            }

            // A found name triggers the background download; otherwise the bundled picture is
            // shown on this thread.
            if (imageName != string.Empty)
            {
                // Keeps the download and its pauses off the UI thread; element access goes through
                // the dispatcher.
                var imageTask = System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    // loading
                    var loadingisRun = Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));
                    // The overlay's earlier state decides ownership. If it was hidden, this
                    // control shows and starts it here and stops and hides it when the picture is
                    // set. If it was already showing, it is not touched.
                    if (!loadingisRun)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            // loading
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();

                        }));
                    }
                    // download url  
                    const int LCID = 2052;
                    // Either locale LCID equal to the constant, or home region "CN", selects the
                    // "-cn" host; anything else uses the default host.
                    if (DataCenter.PlatformInfo.OS_LCID == LCID || DataCenter.PlatformInfo.DisplayLCID == LCID
                        || Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion == "CN")
                    {
                        DownloadUrl = $" https://update-cn.example/product_pic/MB/{imageName}";
                    }
                    else
                    {
                        DownloadUrl = $" https://update.example/product_pic/MB/{imageName}";
                    }

                    // download
                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + "MSI Center\\Mystic Light\\images\\MiddleZone\\Style_Button_MB\\";
                    SaveName = imageName;
                    // A copy already on disk skips the download entirely.
                    if (!File.Exists(SavePath + SaveName))
                    {
                        // Up to three download attempts, 100 ms apart after failures.
                        for (int i = 0; i < 3; i++)
                        {
                            if (CS_CommonAPI.C_Web.Download(DownloadUrl, SavePath, SaveName))
                            {
                                MainData.LogMessage.WriteErrLog($"Download Image Success: {SavePath}{SaveName}");
                                // After a reported success, waits at most 3 × 100 ms for the file
                                // to exist before moving on.
                                for (int k = 0; k < 3; k++)
                                {
                                    if (File.Exists(SavePath + SaveName))
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        System.Threading.Thread.Sleep(100);
                                        MainData.LogMessage.WriteErrLog($"wait image create: {k + 1}");
                                    }
                                }
                                break;
                            }
                            else
                            {
                                MainData.LogMessage.WriteErrLog($"Download Image Fail: {SavePath}{SaveName}");
                                System.Threading.Thread.Sleep(100);
                            }
                        }
                    }

                    // set image
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        //set image
                        if (File.Exists(SavePath + SaveName))
                        {
                            // OnLoad caching reads the picture fully in EndInit, releasing the
                            // file so the catch below can delete it.
                            try
                            {
                                BitmapImage imgUri = new BitmapImage();
                                imgUri.BeginInit();
                                imgUri.CacheOption = BitmapCacheOption.OnLoad;
                                imgUri.UriSource = new Uri(Path.Combine(SavePath, SaveName));
                                imgUri.EndInit();
                                bg.Source = imgUri;
                                ShowAnimation();
                            }
                            catch (Exception ex)
                            {
                                MainData.LogMessage.WriteErrLog($"Update Middle Image ex: {ex.Message}");
                                // A picture that cannot be loaded is deleted, so the next
                                // construction downloads it again and this one falls through to
                                // the default.
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // Written as a second check so that a deleted bad copy and a failed
                        // download both end on the default picture.
                        if (!File.Exists(SavePath + SaveName))
                        {
                            // set default image
                            try
                            {
                                BitmapImage imgUri = new BitmapImage();
                                imgUri.BeginInit();
                                imgUri.CacheOption = BitmapCacheOption.OnLoad;
                                imgUri.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                imgUri.EndInit();
                                bg.Source = imgUri;
                                HiddenAnimation();
                            }
                            catch { }
                        }
                        // Reverses the overlay only when this control had switched it on.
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
                // Fallback when no definition matched. On error, nothing is shown because
                // LayoutRoot stays hidden.
                try
                {
                    BitmapImage imgUri = new BitmapImage();
                    imgUri.BeginInit();
                    imgUri.CacheOption = BitmapCacheOption.OnLoad;
                    imgUri.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    imgUri.EndInit();
                    bg.Source = imgUri;
                    HiddenAnimation();
                }
                catch
                {

                }
            }
        }


        // -------------------------
        //  SetStyleEffect
        // -------------------------
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {


            // A no-op until the downloaded picture exists. In_ColorValue needs at least three
            // bytes (red, green, blue), and In_StyleIndex must be 0 to 11.
            if (!File.Exists(SavePath + SaveName))
            {
                return;
            }

            //------
            // Step. 1
            //------
            // bind animation style in selected Zone (using Dynamic Resource + Style + Path + Brush)
            // file: Animation_MB/MBStyleRes.xaml
            //
            // find animation style from MBStyleRes.xaml that be assign Function 
            StyleResource = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Style;


            // All-zero color means off: alpha 0 makes both fills transparent, while, for example,
            // {255,255,0} stays fully opaque.
            byte alpha = 255;
            // On/Off active
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                alpha = 0;
            }

            // stop animation
            this.Path_jrgb1.Tag = "Stop";
            // Both paths get Tag "Stop" here and "Start" only when a style was found below, so a
            // missing style leaves them at "Stop".
            this.Path_jrgb2.Tag = "Stop";


            // Blocks the calling thread for 10 ms between the stop tags and the recolor.
            System.Threading.Thread.Sleep(SleepTime);

            // The default index uses the no-animation style and paints both paths red regardless
            // of the passed color. Every other index paints them with the passed bytes.
            if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
            {
                StyleResource = this.TryFindResource("Animation_NoAnimation") as Style;
                //
                // refine: change Path's color
                //
                this.Path_jrgb1.Fill = new SolidColorBrush(Color.FromArgb(alpha, 255, 0, 0)); //Red
                this.Path_jrgb2.Fill = new SolidColorBrush(Color.FromArgb(alpha, 255, 0, 0)); //Red

            }
            else
            {
                this.Path_jrgb1.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2])); //selected RGB color
                this.Path_jrgb2.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2])); //selected RGB color

            }
            

            // A null style means the key had no resource. The new fills stay, but styles and tags
            // are unchanged.
            if (StyleResource != null)
            {
                this.Path_jrgb1.Style = StyleResource;
                this.Path_jrgb2.Style = StyleResource;

                // start animation
                this.Path_jrgb1.Tag = "Start";
                this.Path_jrgb2.Tag = "Start";
            }
        }

    }
}
