/*
 * Shows a motherboard picture with a single overlay path, Path_jrgb1, that follows the chosen
 * lighting effect. The constructor finds the picture name for the device in the shared definition
 * list. A background task downloads the picture into a local folder when it is missing, then hands
 * back to the UI thread to show either that picture with the path, or a bundled default with the
 * path hidden. SetStyleEffect recolors and restyles the path, but only once the background task
 * has set SavePath and SaveName and the picture exists there.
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
    /// UC_Panel_7B86_1_B450_APRO.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7B86_1_B450_APRO : UserControl
    {
        // 'local variables (start)
        //
        private Style StyleResource = null;
        // 'local variables (end)
        //

        private void HiddenAnimation()
        {
            // Called when the bundled default picture is used. The single overlay path is hidden,
            // and LayoutRoot, hidden since construction, is made visible.
            this.Path_jrgb1.Visibility = Visibility.Hidden;
            this.LayoutRoot.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Called after the downloaded picture has loaded. It makes both the overlay path and
        /// LayoutRoot visible.
        /// </summary>
        private void ShowAnimation()
        {
            this.Path_jrgb1.Visibility = Visibility.Visible;
            this.LayoutRoot.Visibility = Visibility.Visible;
        }

        // <summary>
        // define UC property
        // </summary>
        private int SleepTime = 10;
        /// <summary>
        /// Index table for SetStyleEffect: position 0 is "Animation_Off" and position 11 is
        /// "Animations_Default". Any index outside 0 to 11 throws when SetStyleEffect reads it.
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
        /// Assigned only by the background task. When the device has no matching picture name,
        /// these fields are never assigned, and SetStyleEffect keeps returning early.
        /// </summary>
        private string DownloadUrl = string.Empty;
        private string SavePath = string.Empty;
        private string SaveName = string.Empty;


        // <summary>
        // UC_Panel_7B86_1_B450_APRO
        // </summary>
        // <param name="Device"></param>
        public UC_Panel_7B86_1_B450_APRO(string Device)
        {
            // The XAML elements used below (LayoutRoot, bg, Path_jrgb1) exist only after
            // InitializeComponent. LayoutRoot is hidden until a picture is chosen.
            this.InitializeComponent();
            //
            // UI init
            //
            this.LayoutRoot.Visibility = Visibility.Hidden;

            string imageName = string.Empty;
            // Scans the comma-separated definitions for the first one whose field 0 equals Device
            // and whose field 1 is empty or contained in PlatformInfo.MKT. Field 2 of that entry
            // becomes imageName. For example, entry "X,,a.png" gives "a.png" for Device "X".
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

            // With a name, the picture is fetched in the background; without one, the bundled
            // picture is used at once.
            if (imageName != string.Empty)
            {
                var imageTask = System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    // loading
                    var loadingisRun = Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));
                    // Reading the overlay's visibility through Invoke gives a value before going
                    // on. Only when it was hidden does this control show and start the loading
                    // overlay, and only then does it stop and hide it later.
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
                    // Host choice: the "-cn" update host when the OS or display LCID equals the
                    // constant, or when the home region is "CN"; otherwise the default host.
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
                    // A local copy from an earlier run is reused without downloading.
                    if (!File.Exists(SavePath + SaveName))
                    {
                        // At most three download attempts, sleeping 100 ms after each failure.
                        for (int i = 0; i < 3; i++)
                        {
                            if (CS_CommonAPI.C_Web.Download(DownloadUrl, SavePath, SaveName))
                            {
                                MainData.LogMessage.WriteErrLog($"Download Image Success: {SavePath}{SaveName}");
                                // After a success, this waits up to three times 100 ms for the
                                // file to appear, logging each wait.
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
                            // OnLoad caching decodes the picture during EndInit and does not keep
                            // the file open, so the delete in the catch below can succeed.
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
                                // Removing a bad copy makes the next construction download it
                                // again. The following existence check then shows the default
                                // picture instead.
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // A separate check instead of an else, so that both a missing download and
                        // a deleted bad copy lead to the default picture.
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
                        // The loading overlay is stopped only if this control started it.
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
                // Synchronous fallback for a device with no matching entry. Errors are swallowed,
                // and in that case LayoutRoot remains hidden.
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


            // Until the downloaded picture exists, calls do nothing. In_StyleIndex picks a key
            // from ItemStylesName, and In_ColorValue supplies red, green and blue in its first
            // three bytes.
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


            // Black means off: all-zero bytes set alpha to 0, so the fill becomes transparent. Any
            // other color gives alpha 255.
            byte alpha = 255;
            // On/Off active
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                alpha = 0;
            }

            // stop animation
            this.Path_jrgb1.Tag = "Stop";


            // Pauses the calling thread for SleepTime, 10 ms, after setting the stop tag and
            // before the fill and style change.
            System.Threading.Thread.Sleep(SleepTime);
            
            // For "Animations_Default", the style becomes "Animation_NoAnimation" and the fill is
            // white, not the passed color, with alpha still 0 for an all-zero color. Other indexes
            // use the passed color.
            if(ItemStylesName[In_StyleIndex].Equals("Animations_Default")) {
                StyleResource = this.TryFindResource("Animation_NoAnimation") as Style;
                //
                // refine: change Path's color
                //
                this.Path_jrgb1.Fill = new SolidColorBrush(Color.FromArgb(alpha, 255, 255, 255)); //White
            }
            else {
                this.Path_jrgb1.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2])); //selected RGB color
            }
           

            // When the key has no style, the path keeps Tag "Stop" and its previous style, but it
            // still carries the new fill.
            if (StyleResource != null)
            {
                this.Path_jrgb1.Style = StyleResource;
             
                // start animation
                this.Path_jrgb1.Tag = "Start";
            }
        }

    }
}
