/*
 * Shows a motherboard picture with three overlay paths (Path1, Path_jrgb1, Path_jrgb2) that follow
 * the chosen lighting effect. The constructor looks up the picture name for the given device. A
 * background task then picks a download host from locale settings and fetches the picture into a
 * local folder if it is not already there. Back on the UI thread it shows either that picture with
 * the paths or a bundled default picture with the paths hidden. SetStyleEffect later recolors and
 * restyles the paths, but only after the background task has filled SavePath and SaveName and the
 * picture exists on disk.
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
// The MB-Animation UC, 7B86-1
// </summary>

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_7B86_1_B450.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7B86_1_B450 : UserControl
    {
        // 'local variables (start)
        //
        private Style StyleResource = null;
        // 'local variables (end)
        //

        private void HiddenAnimation()
        {
            // Used when only the bundled default picture is shown. The three overlay paths are
            // hidden, and LayoutRoot, which the constructor hid, is made visible so the picture
            // itself appears.
            this.Path1.Visibility = Visibility.Hidden;
            this.Path_jrgb1.Visibility = Visibility.Hidden;
            this.Path_jrgb2.Visibility = Visibility.Hidden;
            this.LayoutRoot.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Counterpart of HiddenAnimation, called after the downloaded picture has loaded. It
        /// reveals the overlay paths together with LayoutRoot.
        /// </summary>
        private void ShowAnimation()
        {
            this.Path1.Visibility = Visibility.Visible;
            this.Path_jrgb1.Visibility = Visibility.Visible;
            this.Path_jrgb2.Visibility = Visibility.Visible;
            this.LayoutRoot.Visibility = Visibility.Visible;
        }

        // <summary>
        // define UC property
        // </summary>
        private int SleepTime = 10;
        /// <summary>
        /// Maps the style index passed to SetStyleEffect onto a resource key: index 0 is
        /// "Animation_Off" and index 11 is "Animations_Default". Indexes outside 0 to 11 throw when
        /// used. For the last key, SetStyleEffect replaces the looked-up style with
        /// "Animation_NoAnimation".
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
        /// Filled in only by the constructor's background task. SetStyleEffect joins SavePath and
        /// SaveName to decide whether the downloaded picture is present. When no picture name
        /// matches the device, these fields are never assigned.
        /// </summary>
        private string DownloadUrl = string.Empty;
        private string SavePath = string.Empty;
        private string SaveName = string.Empty;


        // <summary>
        // UC_Panel_7B86_1_B450
        // </summary>
        // <param name="Device"></param>
        public UC_Panel_7B86_1_B450(string Device)
        {
            // LayoutRoot, bg and the paths are XAML elements and exist only after
            // InitializeComponent. LayoutRoot is then hidden until one of the branches below has
            // chosen a picture.
            this.InitializeComponent();
            //
            // UI init
            //
            this.LayoutRoot.Visibility = Visibility.Hidden;

            string imageName = string.Empty;
            // Each definition entry is split on commas. Field 0 must equal Device, field 1 must be
            // empty or occur in PlatformInfo.MKT, and field 2 is the picture name. The first entry
            // that passes both tests wins; for example, "X,,a.png" matches Device "X" on any
            // platform. If nothing matches, imageName stays empty.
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

            // A matched name goes down the download path on a background task. Otherwise the
            // bundled default picture is shown at once on the calling thread.
            if (imageName != string.Empty)
            {
                // Runs off the UI thread so the download and its sleeps do not block it. Every
                // read or write of WPF elements inside goes through
                // Application.Current.Dispatcher.
                var imageTask = System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    // loading
                    var loadingisRun = Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));
                    // The visibility read above is synchronous. If the loading overlay was not
                    // already showing, this control shows it, starts its storyboard, and stops and
                    // hides it at the end. If the overlay was already running, it is left alone
                    // both here and at the end.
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
                    // The "-cn" host is used when either the OS or the display LCID equals the
                    // constant above, or when the home region is "CN". Every other case uses the
                    // default host. Both URLs end with imageName.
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
                    // An existing local copy is reused. The network is only used when the picture
                    // is absent, such as the first time or after a bad copy was deleted below.
                    if (!File.Exists(SavePath + SaveName))
                    {
                        // Up to three download attempts, with a 100 ms pause after each failure.
                        // The first reported success ends the loop.
                        for (int i = 0; i < 3; i++)
                        {
                            if (CS_CommonAPI.C_Web.Download(DownloadUrl, SavePath, SaveName))
                            {
                                MainData.LogMessage.WriteErrLog($"Download Image Success: {SavePath}{SaveName}");
                                // After a reported success, the file is polled up to three times
                                // at 100 ms intervals. The loop ends either way, and the UI step
                                // below checks for the file again.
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
                            // BitmapCacheOption.OnLoad reads the whole picture during EndInit, so
                            // the file is not held open afterward. This lets the catch below
                            // delete it.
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
                                // A copy that fails to load is logged and deleted so it is
                                // downloaded again the next time this control is built. Errors
                                // from the delete itself are ignored.
                                MainData.LogMessage.WriteErrLog($"Update Middle Image ex: {ex.Message}");
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // This is checked again rather than written as an else. That way both a
                        // failed download and a copy just deleted by the catch above end on the
                        // default picture.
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
                                // With the default picture, the overlay paths stay hidden; they
                                // are shown only over the downloaded board picture.
                                HiddenAnimation();
                            }
                            catch { }
                        }
                        // Only undone when this control turned the loading overlay on itself.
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
                // No picture name matched, so the bundled picture is loaded synchronously. Any
                // failure is swallowed, and LayoutRoot then stays hidden.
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


            // In_StyleIndex indexes ItemStylesName, and In_ColorValue must hold at least red,
            // green and blue in its first three bytes. Nothing changes until the downloaded
            // picture exists, which also covers calls made before the background task has set the
            // path fields.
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
            StyleResource =this.TryFindResource(ItemStylesName[In_StyleIndex]) as Style;


            // An all-zero color counts as off: alpha 0 makes every fill fully transparent. For
            // example, {0,0,0} leaves the paths invisible, while {0,128,255} paints them opaque
            // with that color.
            byte alpha = 255;
            // On/Off active
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
               alpha = 0;  
            }

            // stop animation
            this.Path_jrgb1.Tag = "Stop";
            this.Path_jrgb2.Tag = "Stop";
            // All three paths get Tag "Stop" before their fill and style change. They get "Start"
            // again only inside the null check at the end, so when no style is found they stay at
            // "Stop".
            this.Path1.Tag = "Stop";


             
            // Blocks the calling thread for SleepTime, 10 ms, between setting the stop tags and
            // recoloring.
            System.Threading.Thread.Sleep(SleepTime);
            
            // Index 11 switches to the no-animation style and paints both jrgb paths red, ignoring
            // the passed color except for the off rule. Every other index paints them with the
            // passed color.
            if(ItemStylesName[In_StyleIndex].Equals("Animations_Default")) {
                StyleResource = this.TryFindResource("Animation_NoAnimation") as Style;
                //
                // refine: change Path's color
                //
               this.Path_jrgb1.Fill = new SolidColorBrush(Color.FromArgb(alpha, 255, 0, 0)); //Red
               this.Path_jrgb2.Fill = new SolidColorBrush(Color.FromArgb(alpha, 255, 0, 0)); //Red
           
            }
            else {
                this.Path_jrgb1.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2])); //selected RGB color
                this.Path_jrgb2.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2])); //selected RGB color
          
            }
             // Path1 is always red, whatever color was passed; only its alpha follows the off
             // rule.
             this.Path1.Fill = new SolidColorBrush(Color.FromArgb(alpha, 255, 0, 0)); //Red

            // If the key has no style resource, the styles and tags are left as they are, although
            // the fills above have already changed.
            if (StyleResource != null)
            {
                // Path1 takes the chosen style only for the six keys listed here. Any other key,
                // including "Animations_Default", gives Path1 the no-animation style, while both
                // jrgb paths always take StyleResource.
                switch (ItemStylesName[In_StyleIndex]) {                  
                    
                    case "Animation_Off":
                    case "Animation_Breathing":
                    case "Animation_Flashing":
                    case "Animation_Doubleflashing":
                    case "Animation_NoAnimation":                    
                    case "Animation_Random":                   
                         this.Path1.Style = StyleResource;
                         break;
            
                    default:
                         this.Path1.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                        break;
                
                }

                this.Path_jrgb1.Style = StyleResource;
                this.Path_jrgb2.Style = StyleResource;

                // start animation
                this.Path_jrgb1.Tag = "Start";
                this.Path_jrgb2.Tag = "Start";
                this.Path1.Tag = "Start";
            }
        }

    }
}
