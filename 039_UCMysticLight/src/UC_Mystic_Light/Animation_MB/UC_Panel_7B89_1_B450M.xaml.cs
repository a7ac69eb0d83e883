/*
 * Shows a board picture chosen by device code and lets SetStyleEffect recolor and animate three
 * light zones: Path1, Path_jrgb1 and Path_jrgb2. The constructor finds an image name in
 * DataCenter.List_Device_Image_Define. A background task then downloads the picture into a local
 * cache if it is missing and passes control to the dispatcher. The dispatcher shows the cached
 * picture with the zones visible, or a built-in picture with them hidden. SavePath and SaveName
 * link the two halves: SetStyleEffect acts only once a file exists at their joined path.
 */
using CS_CommonAPI;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace UC_Mystic_Light.Animation_MB
{
    public partial class UC_Panel_7B89_1_B450M : UserControl
    {
        #region Private Members
        /// <summary>
        /// Holds the style found by SetStyleEffect; a null result leaves every zone with its
        /// previous style.
        /// </summary>
        private Style StyleResource; //存取Style動畫的資源
        private int SleepTime = 10; //動畫要停止需要時間區間運作等待時間，因時間差-->時間區間:10
        /// <summary>
        /// Indexed directly by In_StyleIndex, so it must be 0 to 11; entry 11 is replaced by the
        /// index 7 style in SetStyleEffect.
        /// </summary>
        private string[] ItemStylesName = new string[] {
            "Animation_Off"
            ,"Animation_Rainbow"
            ,"Animation_Breathing_cycle"
            ,"Animation_Flashing_cycle"
            ,"Animation_Breathing"
            ,"Animation_Flashing"
            ,"Animation_Doubleflashing"
            ,"Animation_NoAnimation"
            ,"Animation_CPUTemp"
            ,"Animation_Random"
            ,"Animation_MusicColor"
            ,"Animations_Default"
        };
        private string DownloadUrl = string.Empty;
        /// <summary>
        /// Empty unless the background task runs; File.Exists of the empty joined path is false,
        /// which keeps SetStyleEffect from acting.
        /// </summary>
        private string SavePath = string.Empty;
        private string SaveName = string.Empty;
        /// <summary>
        /// Used with the built-in picture: all three zones hidden, layout revealed.
        /// </summary>
        private void HiddenAnimation()
        {
            this.Path1.Visibility = Visibility.Hidden;
            this.Path_jrgb1.Visibility = Visibility.Hidden;
            this.Path_jrgb2.Visibility = Visibility.Hidden;
            this.LayoutRoot.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Used once the board picture loads: all three zones and the layout shown.
        /// </summary>
        private void ShowAnimation()
        {
            this.Path1.Visibility = Visibility.Visible;
            this.Path_jrgb1.Visibility = Visibility.Visible;
            this.Path_jrgb2.Visibility = Visibility.Visible;
            this.LayoutRoot.Visibility = Visibility.Visible;
        }
        #endregion

        public UC_Panel_7B89_1_B450M(string Device)
        {
            InitializeComponent();
            // Stays hidden until a picture has been chosen and one of the two helpers runs.
            this.LayoutRoot.Visibility = System.Windows.Visibility.Hidden;

            var imageName = string.Empty;

            // Entries are "device,filter,image"; the first whose device equals Device and whose
            // filter is empty or contained in MKT supplies the name. For example "A,X,c.png"
            // matches Device "A" only if MKT contains "X".
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                var temp = DataCenter.List_Device_Image_Define[i].Split(',');
                if (temp[0].Equals(Device))
                {
                    if (temp[1] == "" || DataCenter.PlatformInfo.MKT.Contains(temp[1])) //去比對MKT
                    {
                        imageName = temp[2];
                        break;
                    }
                }
            }

            // With no image name the else branch sets the built-in picture on the constructor's
            // thread.
            if (imageName != string.Empty)
            {

                // The downloads and sleeps run here, off the UI thread; UI work is sent back
                // through the dispatcher.
                Task.Factory.StartNew(() =>
                {
                    // Read synchronously, so the task knows whether it owns the overlay; only a
                    // task that found it hidden shows it and later hides it.
                    var loadingisRun = Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));
                    if (!loadingisRun)//如果目前Loading 沒有顯示，就要先顯示
                    {
                        Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }));
                    }


                    //台灣, 大陸 OS 作業系統, Display 語系設定
                    //外銷 OS 作業系統-->按國家

                    if (DataCenter.PlatformInfo.OS_LCID == 2052 || DataCenter.PlatformInfo.DisplayLCID == 2052 || Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion == "CN")
                    {
                        // LCID 2052 on the OS or display, or home region "CN", selects this host;
                        // all other settings use the other one with the same image name.
                        DownloadUrl = " https://liveupdate.vendor-cn.example/autobios/product_pic/MB/" + imageName;
                    }
                    else
                    {
                        DownloadUrl = " https://liveupdate.vendor.example/autobios/product_pic/MB/" + imageName;
                    }

                    // Trailing backslash lets SavePath + SaveName be joined by plain concatenation
                    // below.
                    this.SavePath = DataCenter.PlatformInfo.Path_ProgramData + "Vendor Center\\Mystic Light\\images\\MiddleZone\\Style_Button_MB\\";
                    this.SaveName = imageName;

                    // An already cached file is reused without any download.
                    if (!File.Exists(this.SavePath + this.SaveName))
                    {
                        // Up to three tries with a 100 ms pause after each failure; success breaks
                        // out, and three failures fall through to the built-in picture.
                        for (var i = 0; i < 3; i++)
                        {
                            if (C_Web.Download(this.DownloadUrl, this.SavePath, this.SaveName))
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Success: " + this.SavePath + this.SaveName);
                                // Waits up to three 100 ms polls for the reported file, then
                                // continues even if it never appeared.
                                for (var j = 0; j < 3; j++)
                                {
                                    if (File.Exists(this.SavePath + this.SaveName))
                                    {
                                        break;
                                    }
                                    System.Threading.Thread.Sleep(100);
                                    MainData.LogMessage.WriteErrLog("wait image create: " + (j + 1).ToString());
                                }
                                break;
                            }
                            else
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Fail: " + this.SavePath + this.SaveName);
                                System.Threading.Thread.Sleep(100);
                            }
                        }
                    }

                    // Queued on the UI thread because bg, the zones and the overlay are UI
                    // elements.
                    Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        if (File.Exists(this.SavePath + this.SaveName))
                        {
                            try
                            {
                                var bmp = new BitmapImage();
                                bmp.BeginInit();
                                // OnLoad decodes the file fully at EndInit and does not keep it
                                // open, so the delete in the catch can succeed.
                                bmp.CacheOption = BitmapCacheOption.OnLoad;
                                bmp.UriSource = new System.Uri(Path.Combine(this.SavePath, this.SaveName));
                                bmp.EndInit();

                                this.bg.Source = bmp;
                                // The zones are shown only once the board's own picture has
                                // loaded. A load error is logged, the cached file is removed so it
                                // is fetched again, and the built-in picture is shown.
                                this.ShowAnimation();
                            }
                            catch (Exception ex)
                            {
                                MainData.LogMessage.WriteErrLog("Update Middle Image ex: " + ex.Message);
                                try { File.Delete(this.SavePath + this.SaveName); } catch { }
                            }
                        }
                        // A separate check, not else, so a file removed after a bad load still
                        // leads to the built-in picture.
                        if (!File.Exists(this.SavePath + this.SaveName))  //如果圖片沒有下載回來的話，就給他下預設
                        {
                            try
                            {
                                var bmp = new BitmapImage();
                                bmp.BeginInit();
                                bmp.CacheOption = BitmapCacheOption.OnLoad;
                                bmp.UriSource = new System.Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                bmp.EndInit();

                                this.bg.Source = bmp;
                                this.HiddenAnimation();
                            }
                            catch 
                            {

                            }
                        }
                        // The overlay is stopped only by the task that started it.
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
                // Built-in picture with the zones hidden when no entry matched.
                try
                {
                    var bmp = new BitmapImage();
                    bmp.BeginInit();
                    bmp.CacheOption = BitmapCacheOption.OnLoad;
                    bmp.UriSource = new System.Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    bmp.EndInit();

                    this.bg.Source = bmp;
                    this.HiddenAnimation();
                }
                catch
                {

                }
            }

        }

        #region Public Method
        /// <summary>
        /// 改變style變化
        /// </summary>
        /// <param name="In_StyleIndex">Style動畫索引</param>
        /// <param name="In_ColorValue">顏色 RGB 值</param>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // Does nothing until the board picture is cached, including while the background task
            // is still running.
            if (!File.Exists(this.SavePath + this.SaveName))
            {
                return;
            }

            //取得App.xaml內的Style動畫資源
            StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;

            // Needs at least three bytes in In_ColorValue. All-zero RGB gives alpha 0, so the
            // zones vanish instead of turning black; e.g. {255,0,0} gives opaque red.
            byte FillAlpha = 255;
            if ((In_ColorValue[0] == 0) && (In_ColorValue[1] == 0) && (In_ColorValue[2] == 0))
            {
                FillAlpha = 0;
            }

            //先關掉動畫，因為跳轉的動畫又再一次必須關掉
            Path_jrgb1.Tag = "Stop";
            Path_jrgb2.Tag = "Stop";
            // Every zone is set to Stop before restyling; they return to Start only if a style is
            // found, else they stay Stop.
            Path1.Tag = "Stop";

            // Sleeps the calling thread for SleepTime, 10 ms.
            System.Threading.Thread.Sleep(SleepTime);

            //特別處理電競預設模式
            if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
            {
                //得到動畫 : 常亮
                StyleResource = TryFindResource("Animation_NoAnimation") as Style;
                // Default mode forces steady red on all three zones; only the black check on the
                // input still applies, making them transparent.
                Path_jrgb1.Fill = new SolidColorBrush(Color.FromArgb(FillAlpha, 255, 0, 0));
                Path_jrgb2.Fill = new SolidColorBrush(Color.FromArgb(FillAlpha, 255, 0, 0));
                Path1.Fill = new SolidColorBrush(Color.FromArgb(FillAlpha, 255, 0, 0));
            }
            else
            {
                // Other modes apply the requested RGB with the computed alpha to all three zones.
                Path_jrgb1.Fill = new SolidColorBrush(Color.FromArgb(FillAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                Path_jrgb2.Fill = new SolidColorBrush(Color.FromArgb(FillAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                Path1.Fill = new SolidColorBrush(Color.FromArgb(FillAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
            }

            //有找到動畫
            if (StyleResource != null)
            {
                //幫BUTTON的動畫Style定義上
                Path1.Style = StyleResource;
                Path_jrgb1.Style = StyleResource;
                Path_jrgb2.Style = StyleResource;

                // Start follows the style assignment and happens only when a style was found.
                Path_jrgb1.Tag = "Start";
                Path_jrgb2.Tag = "Start";
                Path1.Tag = "Start";
            }
        }
        #endregion

    }
}
