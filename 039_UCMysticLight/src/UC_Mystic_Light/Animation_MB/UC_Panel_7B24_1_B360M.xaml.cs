/*
 * Displays a motherboard picture behind two overlay paths, Path1 and Path_extend, and applies a
 * chosen colour and animation style to them. Unlike the paths' shared handling elsewhere, here
 * Path1 and Path_extend are styled differently. The constructor maps the device string to an image
 * name, downloads it on a background task when it is not cached, and loads it on the UI thread. If
 * no image works out, a bundled picture appears and the paths are hidden. SetStyleEffect needs the
 * cache path fields set by that task, and returns early until the file exists.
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

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_7B24_1_B360M.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7B24_1_B360M : UserControl
    {

        #region -- 動態車 --
        /// <summary>
        /// Hides both overlay paths when the bundled fallback picture is in use.
        /// </summary>
        private void HiddenAnimation()
        {
            this.Path1.Visibility = Visibility.Hidden;
            this.Path_extend.Visibility = Visibility.Hidden;

        }

        /// <summary>
        /// Makes both overlay paths visible; called only after the cached image loaded.
        /// </summary>
        private void ShowAnimation()
        {
            this.Path1.Visibility = Visibility.Visible;
            this.Path_extend.Visibility = Visibility.Visible;
        }

        #endregion
        /// <summary>
        /// Style found by the last SetStyleEffect call; null if the key has no resource.
        /// </summary>
        System.Windows.Style StyleResource;
        /// <summary>
        /// Milliseconds SetStyleEffect waits on its calling thread after tagging the paths Stop.
        /// </summary>
        int SleepTime = 10;
        /// <summary>
        /// Style keys indexed by In_StyleIndex, 0 to 11; index 11, Animations_Default, is mapped to
        /// Animation_NoAnimation in SetStyleEffect, and five of these keys get special handling for
        /// Path1.
        /// </summary>
        string[] ItemStylesName = { "Animation_Off", "Animation_Rainbow", "Animation_Breathing_cycle", "Animation_Flashing_cycle", "Animation_Breathing", "Animation_Flashing", "Animation_Doubleflashing", "Animation_NoAnimation", "Animation_CPUTemp", "Animation_Random", "Animation_MusicColor", "Animations_Default" };

        string DownloadUrl = string.Empty;

        /// <summary>
        /// Cache folder and file name set by the constructor's background task; SetStyleEffect
        /// checks their combination on disk.
        /// </summary>
        string SavePath = string.Empty;
        string SaveName = string.Empty;

        /// <summary>
        /// Panel
        /// </summary>
        public UC_Panel_7B24_1_B360M(string Device)
        {
            InitializeComponent();

            string imageName = string.Empty;
            // Each entry holds device, optional market filter and image name separated by commas.
            // The first entry for this device with an empty filter, or a filter found inside the
            // platform MKT string, supplies the name. Example: "Z,,e.png" applies to device Z on
            // every market, while "Z,K,f.png" applies only when MKT contains K.
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                string[] Vs_data = DataCenter.List_Device_Image_Define[i].Split(',');
                if (Vs_data[0].Equals(Device))
                {
                    if (Vs_data[1] == "" || DataCenter.PlatformInfo.MKT.Contains(Vs_data[1]))
                    {
                        imageName = Vs_data[2];
                        break;
                    }
                }
            }

            // A found name leads to background download and load; otherwise the bundled picture is
            // set at once.
            if (imageName != string.Empty)
            {
                Task.Factory.StartNew(() =>
                {
                    // The worker blocks here until the UI thread says whether the loading overlay
                    // is visible. If it already is, this panel neither begins nor ends it.
                    bool loadingisRun = Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));

                    if (!loadingisRun)
                    {

                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }));
                    }

                    //判斷是台灣還是中國
                    if (DataCenter.PlatformInfo.OS_LCID == 2052 || DataCenter.PlatformInfo.DisplayLCID == 2052 || Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion == "CN")
                    {
                        // A locale ID of 2052 in either setting, or home region CN, picks the
                        // first host; other systems get the second.
                        DownloadUrl = " https://liveupdate-cn.example/autobios/product_pic/MB/" + imageName;

                    }
                    else
                    {
                        DownloadUrl = " https://liveupdate.example/autobios/product_pic/MB/" + imageName;

                    }

                    // Assigned on the worker thread ahead of the dispatched callback below;
                    // SetStyleEffect reads these same fields.
                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + "Device Center\\Mystic Light\\images\\MiddleZone\\Style_Button_MB\\";
                    SaveName = imageName;

                    //Check file
                    if (!File.Exists(SavePath + SaveName))
                    {
                        // Downloads only when no cached copy exists, so repeated panels reuse the
                        // saved file; the result is logged either way.
                        if (CS_CommonAPI.C_Web.Download(DownloadUrl, SavePath, SaveName))
                        {
                            MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);
                        }
                        else
                        {
                            MainData.LogMessage.WriteErrLog("Download Image Fail: " + SavePath + SaveName);
                        }
                    }

                    // Loading must run on the UI thread, which owns bg and the BitmapImage, so it
                    // is queued after the download step.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage image = new BitmapImage();
                                image.BeginInit();
                                // OnLoad decodes the whole file inside EndInit, leaving no open
                                // handle and raising any decode error within this try.
                                image.CacheOption = BitmapCacheOption.OnLoad;
                                image.UriSource = new Uri(Path.Combine(SavePath, SaveName));
                                image.EndInit();
                                bg.Source = image;

                                ShowAnimation();

                            }
                            catch
                            {
                                // A file that cannot be decoded is removed, so the next check
                                // shows the bundled picture and a later panel fetches it again.
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // True after a failed download or after the catch above deleted the file.
                        if (!File.Exists(SavePath + SaveName))
                        {
                            //完全找不到，使用預設圖式
                            try
                            {
                                BitmapImage image = new BitmapImage();
                                image.BeginInit();
                                image.CacheOption = BitmapCacheOption.OnLoad;
                                image.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                image.EndInit();
                                bg.Source = image;

                                HiddenAnimation();
                            }
                            catch { }
                        }

                        // Only a panel that showed the overlay stops its storyboard and collapses
                        // it.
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
                // Without a mapping for the device, SavePath and SaveName are never assigned here.
                try
                {
                    BitmapImage image = new BitmapImage();
                    image.BeginInit();
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    image.EndInit();
                    bg.Source = image;

                    HiddenAnimation();
                }
                catch { }

            }
        }

        /// <summary>
        /// Colours and styles the two paths from In_ColorValue (red, green, blue in bytes 0 to 2)
        /// and the key at In_StyleIndex. Only Path_extend takes the input colour; Path1 is white.
        /// Example: index 1 with (0, 255, 0) gives Path_extend green with Animation_Rainbow, while
        /// Path1 is opaque white with Animation_NoAnimation.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // Does nothing until the cached image exists, which includes calls made before the
            // background task set the path fields.
            if (!File.Exists(SavePath + SaveName))
            {
                return;
            }

            StyleResource = this.TryFindResource(ItemStylesName[In_StyleIndex]) as System.Windows.Style;
            Byte alpha = 255;

            // Black input means off and sets alpha to 0. In the non-default branch, only
            // Path_extend becomes transparent, since Path1 is always painted with full alpha.
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                alpha = 0;
            }

            // Tagged Stop first; if the style lookup fails, both tags stay Stop and only the fills
            // change.
            Path_extend.Tag = "Stop";
            Path1.Tag = "Stop";

            Thread.Sleep(SleepTime);
            // Index 11 uses the static Animation_NoAnimation style with both paths white,
            // transparent when the input was black.
            if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
            {
                StyleResource = this.TryFindResource("Animation_NoAnimation") as System.Windows.Style;
                Path_extend.Fill = new SolidColorBrush(Color.FromArgb(alpha, 255, 255, 255));
                Path1.Fill = new SolidColorBrush(Color.FromArgb(alpha, 255, 255, 255));
            }
            else
            {
                // For every other style, Path_extend gets the input colour and Path1 is fixed to
                // opaque white.
                Path_extend.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                Path1.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
            }

            if (StyleResource != null)
            {
                string style = ItemStylesName[In_StyleIndex];
                // For these five styles, Path1 keeps the static Animation_NoAnimation style while
                // Path_extend runs the selected one. All other styles go to both paths.
                if (style == "Animation_Rainbow" || style == "Animation_Breathing_cycle" || style == "Animation_Flashing_cycle" || style == "Animation_CPUTemp" || style == "Animation_MusicColor")
                {
                    Path1.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                }
                else
                {
                    Path1.Style = StyleResource;
                }

                // Path_extend always gets the selected style, and both paths are tagged Start only
                // inside this found-style branch.
                Path_extend.Style = StyleResource;
                Path_extend.Tag = "Start";
                Path1.Tag = "Start";
            }
        }


    }
}
