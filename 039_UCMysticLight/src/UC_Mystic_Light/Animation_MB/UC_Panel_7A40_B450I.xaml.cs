/*
 * Looks up a board image for the given device in a comma-separated definition list. When one
 * matches, a background task downloads it into a local cache folder if it is missing, then shows
 * it behind two lighting paths; if nothing matches or loading fails, a packaged image is shown and
 * the paths are hidden. The task fills SavePath and SaveName, and SetStyleEffect checks them,
 * returning until the cached file exists. After that, SetStyleEffect gives both paths the same
 * colour and the same named Style resource. The main window's loading overlay is hidden at the end
 * only if this control was the one that showed it.
 */
#region INCLUDE
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Threading;
using System.Threading.Tasks;
using CS_CommonAPI;
#endregion

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_7A40_B450I.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7A40_2_B450I : UserControl
    {
        /// <summary>
        /// Holds the style found by the latest SetStyleEffect call and is replaced on each call.
        /// </summary>
        private Style StyleResource;
        /// <summary>
        /// Milliseconds that SetStyleEffect blocks its caller between the "Stop" and "Start"
        /// tagging.
        /// </summary>
        private int SleepTime = 10;

        /// <summary>
        /// In_StyleIndex picks an entry here, so only indexes 0 to 8 are valid; the entries serve
        /// as keys for TryFindResource.
        /// </summary>
        private string[] ItemStylesName = new string[9] { 
            "Animation_Off",            //0                        
            "Animation_Breathing",      //1
            "Animation_Flashing",       //2
            "Animation_Doubleflashing", //3
            "Animation_NoAnimation",    //4
            "Animation_CPUTemp",        //5
            "Animation_Random",         //6
            "Animation_Music",          //7
            "Animations_Default"        //8
        };

        /// <summary>
        /// Hides both lit paths but reveals the root the constructor hid, so the packaged image
        /// stays visible.
        /// </summary>
        private void HiddenAnimation()
        {
            Path_jrgb1.Visibility = Visibility.Hidden;
            Path_jrgb2.Visibility = Visibility.Hidden;
            LayoutRoot.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Shows both lit paths once the downloaded image has loaded.
        /// </summary>
        private void ShowAnimation()
        {
            Path_jrgb1.Visibility = Visibility.Visible;
            Path_jrgb2.Visibility = Visibility.Visible;
            LayoutRoot.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Stay empty until the background task runs, so SetStyleEffect returns early for any call
        /// made before then.
        /// </summary>
        private string DownloadUrl = string.Empty;
        private string SavePath = string.Empty;
        private string SaveName = string.Empty;

        /// <summary>
        /// Constructor
        /// </summary>
        public UC_Panel_7A40_2_B450I(string Device)
        {
            InitializeComponent();
            // The root is kept hidden until the image source is decided.
            LayoutRoot.Visibility = Visibility.Hidden;

            string imageName = string.Empty;
            // The first entry whose device field equals Device and whose marker field is empty or
            // contained in MKT supplies the image name in its third field.
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                string[] temp = DataCenter.List_Device_Image_Define[i].Split(',');
                if (temp[0].Equals(Device))
                {
                    if ((string.IsNullOrEmpty(temp[1])) || (DataCenter.PlatformInfo.MKT.Contains(temp[1])))
                    {
                        imageName = temp[2];
                        break;
                    }
                }
            }

            if (imageName != string.Empty)
            {
                // Network and file work runs off the UI thread; UI changes are posted back through
                // the dispatcher.
                Task.Factory.StartNew(() =>
                {
                    // Invoke reads the overlay state on the UI thread before anything is changed,
                    // so the overlay is later closed only when this control opened it.
                    bool loadingisRun = Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));
                    if (!loadingisRun)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }));
                    }

                    // LCID 2052 in the OS or display setting, or the home region "CN", picks the
                    // first host.
                    if ((DataCenter.PlatformInfo.OS_LCID == 2052) || (DataCenter.PlatformInfo.DisplayLCID == 2052) || ("CN".Equals(Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion)))
                    {
                        DownloadUrl = " https://updates-cn.example/autobios/product_pic/MB/" + imageName;
                    }
                    else
                    {
                        DownloadUrl = " https://updates.example/autobios/product_pic/MB/" + imageName;
                    }

                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\Mystic Light\\images\\MiddleZone\\Style_Button_MB\\";
                    SaveName = imageName;

                    //local    C:\ProgramData\PELRAVEL Center\Mystic Light\images\MiddleZone\Style_Button_MB
                    if (!File.Exists(SavePath + SaveName))
                    {
                        // Makes up to three attempts with 100 ms between failures. After a
                        // reported success, it waits up to three times for 100 ms each for the
                        // file to exist, then stops retrying either way.
                        for (int i = 0; i < 3; i++)
                        {
                            if (C_Web.Download(DownloadUrl, SavePath, SaveName))
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);
                                // check the image file must be created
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
                            }
                            Thread.Sleep(100);
                        }
                    }

                    // The image load runs on the UI thread, and it runs even after all downloads
                    // failed, so the fallback below is reached.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        //讀取圖片
                        if (File.Exists(SavePath + SaveName))
                        {
                            // OnLoad decodes the whole file at EndInit, so a corrupt cached file
                            // throws here, is logged and is deleted for a fresh download next
                            // time.
                            try
                            {
                                BitmapImage bitmapImage = new BitmapImage();
                                bitmapImage.BeginInit();
                                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                                bitmapImage.UriSource = new Uri(Path.Combine(SavePath, SaveName));
                                bitmapImage.EndInit();
                                bg.Source = bitmapImage;
                                ShowAnimation();
                            }
                            catch (Exception ex)
                            {
                                MainData.LogMessage.WriteErrLog("Update Middle Image ex: " + ex.Message);
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // This is a separate check, so both a missing file and one just deleted
                        // above get the packaged image.
                        if (!File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage bitmapImage = new BitmapImage();
                                bitmapImage.BeginInit();
                                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                                bitmapImage.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                bitmapImage.EndInit();
                                bg.Source = bitmapImage;
                                //隱藏燈條動畫或圖片
                                HiddenAnimation();
                            }
                            catch { }
                        }
                        // Closes the overlay only when this control opened it.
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
                // No definition matched, so the packaged image loads synchronously, and errors are
                // swallowed.
                try
                {
                    BitmapImage bitmapImage = new BitmapImage();
                    bitmapImage.BeginInit();
                    bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                    bitmapImage.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    bitmapImage.EndInit();
                    bg.Source = bitmapImage;
                    //隱藏燈條動畫或圖片
                    HiddenAnimation();
                }
                catch { }
            }
        }

        /// <summary>
        /// In_ColorValue must hold at least three bytes, read as red, green and blue.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, Byte[] In_ColorValue)
        {
            if (!File.Exists(SavePath + SaveName))
            {
                return;
            }

            StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;

            // Black means off: {0,0,0} sets alpha to 0, making the fills transparent, and any
            // non-zero channel keeps 255.
            byte alpha = 255;
            if ((In_ColorValue[0] == 0) &&
                (In_ColorValue[1] == 0) &&
                (In_ColorValue[2] == 0))
            {
                alpha = 0;
            }

            // Both paths are tagged "Stop" before restyling; "Start" follows only when a style is
            // found.
            Path_jrgb1.Tag = "Stop";
            Path_jrgb2.Tag = "Stop";

            Thread.Sleep(SleepTime);

            // The default entry paints both paths red and uses the NoAnimation style.
            if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
            {
                StyleResource = TryFindResource("Animation_NoAnimation") as Style;
                Path_jrgb1.Fill = new SolidColorBrush(Color.FromArgb(alpha, 255, 0, 0));
                Path_jrgb2.Fill = new SolidColorBrush(Color.FromArgb(alpha, 255, 0, 0));
            }
            else
            {
                // Every other entry gives both paths the requested colour with the alpha chosen
                // above.
                Path_jrgb1.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                Path_jrgb2.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
            }
            // A failed lookup keeps the old styles and leaves the tags at "Stop", although the new
            // fills stay applied.
            if (StyleResource != null)
            {
                Path_jrgb1.Style = StyleResource;
                Path_jrgb2.Style = StyleResource;
                Path_jrgb1.Tag = "Start";
                Path_jrgb2.Tag = "Start";
            }
        }
    }
}
