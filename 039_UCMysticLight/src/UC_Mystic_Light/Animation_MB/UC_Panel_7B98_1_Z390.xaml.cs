/*
 * Picks a background image for the device, downloads it into a local cache on a background task
 * when it is absent, and falls back to an embedded default otherwise. A successful load of the
 * device image makes the shape Path_extend visible, while the default image keeps it hidden.
 * SetStyleEffect then drives that shape: it maps a style index to a named Style resource and a
 * color to the shape's fill. It does nothing while the downloaded image file is not in place.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_7B98_1_Z390.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7B98_1_Z390 : UserControl
    {
        /// <summary>
        /// Holds the style found by the latest SetStyleEffect call; it is reassigned on every call.
        /// </summary>
        Style StyleResource;

        /// <summary>
        /// Hidden leaves Path_extend's layout space in place without drawing it; this is used
        /// whenever only the embedded default is shown.
        /// </summary>
        void HiddenAnimation()
        {
            Path_extend.Visibility = Visibility.Hidden;
        }

        void ShowAnimation()
        {
            Path_extend.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Milliseconds SetStyleEffect pauses between setting Tag to "Stop" and applying the new
        /// style.
        /// </summary>
        int SleepTime = 10;
        /// <summary>
        /// Indexed by In_StyleIndex, so valid indexes run from 0 to 11; each name is looked up as a
        /// Style resource.
        /// </summary>
        string[] ItemStylesName = new string[] {
            "Animation_Off","Animation_Rainbow","Animation_Breathing_cycle","Animation_Flashing_cycle",
            "Animation_Breathing","Animation_Flashing","Animation_Doubleflashing","Animation_NoAnimation","Animation_CPUTemp",
            "Animation_Random","Animation_MusicColor","Animations_Default"};
        string DownloadUrl = string.Empty;
        string SavePath = string.Empty;
        string SaveName = string.Empty;

        public UC_Panel_7B98_1_Z390(string Device)
        {
            this.InitializeComponent();
            string imageName = string.Empty;
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                // Entries read "device,filter,image"; the filter must be empty or contained in
                // PlatformInfo.MKT, and the first match wins.
                string[] strarray = DataCenter.List_Device_Image_Define[i].Split(',');
                if (strarray[0].Equals(Device))
                {
                    if ((strarray[1] == "") || (DataCenter.PlatformInfo.MKT.Contains(strarray[1])))
                    {
                        imageName = strarray[2];
                        break;
                    }
                }

            }
            if (imageName != string.Empty)
            {
                Task.Factory.StartNew(() =>
                {
                    // Records whether the overlay was already visible, so this task only hides an
                    // overlay it showed itself.
                    bool loadingisRun = System.Windows.Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(System.Windows.Visibility.Visible));
                    if (!loadingisRun)
                    {
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                            MainData.main_window.Canvas_Loading.Visibility = System.Windows.Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }));
                    }

                    // An LCID of 2052 in either setting, or region "CN", chooses the first server.
                    if ((DataCenter.PlatformInfo.OS_LCID == 2052) || (DataCenter.PlatformInfo.DisplayLCID == 2052) || (Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion == "CN"))
                    {
                        DownloadUrl = " https://liveupdate-cn.example/autobios/product_pic/MB/" + imageName;
                    }
                    else
                    {
                        DownloadUrl = " https://liveupdate.example/autobios/product_pic/MB/" + imageName;
                    }

                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"Device Center\Mystic Light\images\MiddleZone\Style_Button_MB\";
                    SaveName = imageName;
                    // Only a missing file is downloaded; a cached file is reused.
                    if (!File.Exists(SavePath + SaveName))
                    {
                        if (CS_CommonAPI.C_Web.Download(DownloadUrl, SavePath, SaveName))
                        {
                            MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);
                        }
                        else
                        {
                            MainData.LogMessage.WriteErrLog("Download Image Fail: " + SavePath + SaveName);
                        }
                    }
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                        if (File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage bi = new BitmapImage();
                                bi.BeginInit();
                                // OnLoad releases the file after EndInit, so the catch can delete
                                // an undecodable file.
                                bi.CacheOption = BitmapCacheOption.OnLoad;
                                bi.UriSource = new Uri(Path.Combine(SavePath, SaveName));
                                bi.EndInit();
                                bg.Source = bi;
                                // The shape is shown only over the downloaded device image.
                                ShowAnimation();
                            }
                            catch
                            {
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // Also reached after a failed download or a deletion above, which makes
                        // the embedded image the fallback and hides the shape.
                        if (!File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage bi = new BitmapImage();
                                bi.BeginInit();
                                bi.CacheOption = BitmapCacheOption.OnLoad;
                                bi.UriSource = new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                bi.EndInit();
                                bg.Source = bi;
                                HiddenAnimation();
                            }
                            catch
                            {
                            }
                        }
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
                    BitmapImage bi = new BitmapImage();
                    bi.BeginInit();
                    bi.CacheOption = BitmapCacheOption.OnLoad;
                    bi.UriSource = new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    bi.EndInit();
                    bg.Source = bi;
                    HiddenAnimation();
                }
                catch
                {
                }
            }

        }

        /// <summary>
        /// In_ColorValue needs red, green and blue at indexes 0 to 2. For {0,0,0} the fill gets
        /// alpha 0 and is transparent; for {255,0,0} it becomes opaque red.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, Byte[] In_ColorValue)
        {
            // Returns with nothing changed unless the downloaded image exists, which matches the
            // shape being hidden when the default image is shown.
            if (!File.Exists(SavePath + SaveName)) return;
            StyleResource = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
            Byte alpha = 255;
            if ((In_ColorValue[0] == 0) && (In_ColorValue[1] == 0) && (In_ColorValue[2] == 0))
            {
                alpha = 0;
            }
            // Tag goes to "Stop" before the style changes; after the SleepTime pause on the
            // calling thread, it becomes "Start" only if a style was found.
            Path_extend.Tag = "Stop";
            Thread.Sleep(SleepTime);
            // The last name, "Animations_Default", is replaced by the Animation_NoAnimation style
            // with a white fill. The computed alpha is kept, so black input still gives a
            // transparent shape.
            if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
            {
                StyleResource = this.TryFindResource("Animation_NoAnimation") as Style;
                Path_extend.Fill = new SolidColorBrush(Color.FromArgb(alpha, 255, 255, 255));
            }
            else
            {
                Path_extend.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
            }
            // TryFindResource yields null for an unknown name; in that case Style is left
            // unchanged and Tag stays "Stop".
            if (StyleResource != null)
            {
                Path_extend.Style = StyleResource;
                Path_extend.Tag = "Start";
            }
        }
    }
}
