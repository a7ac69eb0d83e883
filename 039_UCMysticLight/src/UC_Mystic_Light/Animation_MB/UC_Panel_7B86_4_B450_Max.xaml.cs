/*
 * Shows a board picture for the given device, plus a colored overlay whose animation style can be
 * switched once a downloaded picture is in place. The constructor looks the device up in
 * DataCenter.List_Device_Image_Define. On a match, a background task shows the main window's
 * loading indicator, downloads the image into a ProgramData folder if it is not already cached,
 * and dispatches back to the UI thread to load it into bg. If the image cannot be loaded, the
 * cached file is deleted and a bundled fallback image is shown with the overlay hidden.
 * SetStyleEffect depends on the SavePath and SaveName that this task sets.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_7B86_4_B450_Max.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7B86_4_B450_Max : UserControl
    {
        /// <summary>
        /// Milliseconds SetStyleEffect blocks, on the caller's thread, between tagging the overlay
        /// "Stop" and applying the new style.
        /// </summary>
        private int SleepTime = 10;
        /// <summary>
        /// Holds the style most recently looked up by SetStyleEffect; it is null when the resource
        /// key is not found.
        /// </summary>
        private Style StyleResource;
        /// <summary>
        /// Resource keys indexed by SetStyleEffect's In_StyleIndex, so valid indexes are 0 to 11.
        /// Index 11, "Animations_Default", is replaced by the no-animation style with a white fill.
        /// </summary>
        private string[] ItemStylesName = new string[]
        {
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
        /// Device is compared with the first comma-separated field of each image definition entry.
        /// </summary>
        public UC_Panel_7B86_4_B450_Max(string Device)
        {
            InitializeComponent();
            // The control stays hidden until HiddenAnimation or ShowAnimation runs after an image
            // has been set.
            LayoutRoot.Visibility = Visibility.Hidden;
            string imageName = string.Empty;
            // The first entry whose device field equals Device and whose second field is empty or
            // contained in PlatformInfo.MKT wins, and its third field is the image name. For
            // example, "D,,a.png" matches device D in any market. Each entry needs at least three
            // fields.
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                string[] list = DataCenter.List_Device_Image_Define[i].Split(',');
                if (list[0].Equals(Device))
                {
                    if (list[1] == "" || DataCenter.PlatformInfo.MKT.Contains(list[1]))
                    {
                        imageName = list[2];
                        break;
                    }
                }
            }
            if (imageName != string.Empty)
            {
                // Network and file work runs off the UI thread, so every access to a control below
                // goes through the dispatcher.
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    // Invoke waits for the UI thread's answer. loadingisRun therefore records
                    // whether someone else already owns the loading indicator, and only a task
                    // that showed it hides it again.
                    bool loadingisRun = Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));
                    if (!loadingisRun)
                    {
                        // 執行顯示Loading
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }));
                    }
                    // The alternate host is chosen when either LCID equals 2052 or the home region
                    // is "CN".
                    if (DataCenter.PlatformInfo.OS_LCID == 2052 || DataCenter.PlatformInfo.DisplayLCID == 2052 ||
                        Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion == "CN")
                    {
                        DownloadUrl = " https://liveupdate-cn.example/autobios/product_pic/MB/" + imageName;
                    }
                    else
                    {
                        DownloadUrl = " https://liveupdate.example/autobios/product_pic/MB/" + imageName;
                    }
                    // SavePath ends in a backslash, so SavePath + SaveName is the full file name.
                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"MSI Center\Mystic Light\images\MiddleZone\Style_Button_MB\";
                    SaveName = imageName;
                    // A file cached by an earlier run skips the download entirely.
                    if (!File.Exists(SavePath + SaveName))
                    {
                        // 最多下載3次
                        for (int retryTime = 0; retryTime < 3; retryTime++)
                        {
                            if (CS_CommonAPI.C_Web.Download(DownloadUrl, SavePath, SaveName))
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);
                                // After a reported success, this waits up to three 100 ms rounds
                                // for the file to appear before leaving the retry loop.
                                for (int i = 0; i < 3; i++)
                                {
                                    if (File.Exists(SavePath + SaveName))
                                        break;
                                    else
                                        System.Threading.Thread.Sleep(100);
                                    MainData.LogMessage.WriteErrLog("wait image create: " + (i + 1));
                                }
                                break;
                            }
                            else
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Fail: " + SavePath + SaveName);
                                System.Threading.Thread.Sleep(100);
                            }
                        }
                    }
                    // Queued after the show request above, so the hide at the end of this block
                    // runs after it.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage bi = new BitmapImage();
                                bi.BeginInit();
                                // OnLoad reads the whole file during EndInit, so the file is not
                                // held open and can be deleted later.
                                bi.CacheOption = BitmapCacheOption.OnLoad;
                                bi.UriSource = new Uri(Path.Combine(SavePath, SaveName));
                                bi.EndInit();
                                bg.Source = bi;
                                // The colored overlay is shown only when the downloaded picture
                                // loaded.
                                ShowAnimation();
                            }
                            catch (Exception ex)
                            {
                                MainData.LogMessage.WriteErrLog("Update Middle Image ex: " + ex.Message);
                                // A file that cannot be decoded is removed, so the check below
                                // switches to the fallback and the next construction downloads it
                                // again.
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // Reached both when no file was obtained and when the catch above deleted
                        // a bad one.
                        if (!File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage bi = new BitmapImage();
                                bi.BeginInit();
                                bi.CacheOption = BitmapCacheOption.OnLoad;
                                bi.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                bi.EndInit();
                                bg.Source = bi;
                                HiddenAnimation();
                            }
                            catch { }
                        }
                        if (!loadingisRun)
                        {
                            // 執行隱藏Loading
                            MainData.main_window.story.Stop();
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Collapsed;
                        }
                    }));
                });
            }
            else
            {
                // With no definition entry for this device, the bundled image is loaded
                // synchronously and the overlay stays hidden.
                try
                {
                    BitmapImage bi = new BitmapImage();
                    bi.BeginInit();
                    bi.CacheOption = BitmapCacheOption.OnLoad;
                    bi.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    bi.EndInit();
                    bg.Source = bi;
                    HiddenAnimation();
                }
                catch { }
            }
        }

        /// <summary>
        /// Hides only the colored overlay; the control itself becomes visible.
        /// </summary>
        private void HiddenAnimation()
        {
            Path_jrgb1.Visibility = Visibility.Hidden;
            LayoutRoot.Visibility = Visibility.Visible;
        }

        private void ShowAnimation()
        {
            Path_jrgb1.Visibility = Visibility.Visible;
            LayoutRoot.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// 設定動畫效果
        /// </summary>
        /// <param name="In_AllArea"></param>
        /// <param name="In_Area"></param>
        /// <param name="In_StyleIndex"></param>
        /// <param name="In_ColorValue"></param>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // Without the downloaded picture, including before the constructor's task has set
            // SavePath and SaveName, no style or color is applied.
            if (!File.Exists(SavePath + SaveName))
            {
                return;
            }
            StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
            byte bt_Alpha = 255;

            // Black (0,0,0) means off: alpha 0 makes the overlay fully transparent. In_ColorValue
            // must hold at least three bytes, in red, green, blue order.
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                bt_Alpha = 0;
            }
            // Tag goes to "Stop" before the style change and returns to "Start" only when a style
            // is actually applied.
            Path_jrgb1.Tag = "Stop";
            // 動畫改變時需停久一點才不會檔掉
            System.Threading.Thread.Sleep(SleepTime);
            // 動畫類型
            if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
            {
                StyleResource = TryFindResource("Animation_NoAnimation") as Style;
                Path_jrgb1.Fill = new SolidColorBrush(Color.FromArgb(bt_Alpha, 255, 255, 255));
            }
            else
            {
                Path_jrgb1.Fill = new SolidColorBrush(Color.FromArgb(bt_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
            }
            // If the key was not found, the previous style stays and Tag remains "Stop".
            if (StyleResource != null)
            {
                Path_jrgb1.Style = StyleResource;
                Path_jrgb1.Tag = "Start";
            }
        }

        private string DownloadUrl = string.Empty;
        private string SavePath = string.Empty;
        private string SaveName = string.Empty;
    }
}
