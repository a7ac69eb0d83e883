/*
 * Loads a device-specific motherboard picture into bg and drives two highlight shapes, Path1 and
 * Path_extend1, with lighting colors and animation styles. The constructor resolves Device to an
 * image name, and a background task fetches that file into ProgramData when it is not already
 * cached. The display step then runs on the UI dispatcher and falls back to a packaged picture
 * with hidden shapes if anything fails. SavePath and SaveName are shared with SetStyleEffect,
 * which only acts once that downloaded file exists.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using CS_CommonAPI;
using Path = System.IO.Path;


namespace UC_Mystic_Light.Animation_MB {
    /// <summary>
    /// UC_Panel_7B79_2_X470.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7B79_2_X470 : UserControl {
        //tag: Stop, Start

        Style StyleResource;
        /// <summary>
        /// Pause, in milliseconds, on the calling thread between the "Stop" tags and the new fill
        /// and style.
        /// </summary>
        private int SleepTime = 10;
        /// <summary>
        /// Looked up by position from SetStyleEffect, so valid style indexes are 0 to 8. Index 8
        /// maps to Animation_NoAnimation with a fixed red fill instead of its own key.
        /// </summary>
        private string[] ItemStylesName = new string[] {
                "Animation_Off",
                "Animation_Breathing",
                "Animation_Flashing",
                "Animation_Doubleflashing",
                "Animation_NoAnimation",
                "Animation_CPUTemp",
                "Animation_Random",
                "Animation_Music",
                "Animations_Default"
            };

        /// <summary>
        /// Shows the root, which the constructor hid at start, while keeping both shapes hidden
        /// over the fallback picture.
        /// </summary>
        private void HiddenAnimation()
        {
            Path1.Visibility = Visibility.Hidden;
            Path_extend1.Visibility = Visibility.Hidden;
            LayoutRoot.Visibility = Visibility.Visible;
        }

        private void ShowAnimation()
        {
            Path1.Visibility = Visibility.Visible;
            Path_extend1.Visibility = Visibility.Visible;
            LayoutRoot.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Written by the background task. When no image is mapped they stay empty, so File.Exists
        /// on their concatenation is false and SetStyleEffect stays inert.
        /// </summary>
        private string DownloadUrl = string.Empty;
        private string SavePath = string.Empty;
        private string SaveName = string.Empty;
        public UC_Panel_7B79_2_X470(string Device) {
            this.InitializeComponent();

            // Stays hidden until ShowAnimation or HiddenAnimation runs, so a half-built panel is
            // not seen.
            LayoutRoot.Visibility = Visibility.Hidden;

            // Fields are "model,marketCode,imageName". The first entry with model equal to Device
            // and a market code that is empty or found in PlatformInfo.MKT supplies the name. For
            // example, "X,,a.png" matches everywhere, and "X,EU,b.png" only when MKT contains
            // "EU".
            string imageName = string.Empty;
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++) {
                string[] model_mktCode_imageName = DataCenter.List_Device_Image_Define[i].Split(new char[] { ',' });
                if (model_mktCode_imageName[0].Equals(Device)) {
                    if ((model_mktCode_imageName[1] == "") || DataCenter.PlatformInfo.MKT.Contains(model_mktCode_imageName[1])) {
                        imageName = model_mktCode_imageName[2];
                        break;
                    }
                }
            }


            if (imageName != string.Empty) {
                Task.Factory.StartNew(() => {
                    // A synchronous read on the UI thread. An overlay already visible belongs to
                    // another caller, so this task leaves it alone at both start and end.
                    bool loadingisRun = Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));
                    if (!loadingisRun) {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }));
                    }

                    // 2052 is the Simplified Chinese (PRC) LCID. Either language ID, or home
                    // region "CN", picks the China host.
                    if ( (DataCenter.PlatformInfo.OS_LCID == 2052) || (DataCenter.PlatformInfo.DisplayLCID == 2052) || (Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion == "CN") ) {
                        DownloadUrl = " https://liveupdate-cn.vendor.example/autobios/product_pic/MB/" + imageName;
                    }
                    else {
                        DownloadUrl = " https://liveupdate.vendor.example/autobios/product_pic/MB/" + imageName;
                    }

                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\Style_Button_MB\";
                    SaveName = imageName;
                    if (!File.Exists(SavePath + SaveName)) {
                        // Skipped when the file is already cached. It tries three times with 100
                        // ms after each failure. Once a download reports success, it polls three
                        // times at 100 ms for the file, then proceeds even if it is still absent.
                        for (int i = 0; i < 3; i++) {
                            if (C_Web.Download(DownloadUrl, SavePath, SaveName)) {
                                MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);
                                for (int j = 0; j < 3; j++) {
                                    if (File.Exists(SavePath + SaveName)) {
                                        break;
                                    }
                                    else {
                                        System.Threading.Thread.Sleep(100);
                                        MainData.LogMessage.WriteErrLog("wait image create: " + (j + 1).ToString());
                                    }
                                }
                                break;
                            }
                            else {
                                MainData.LogMessage.WriteErrLog("Download Image Fail: " + SavePath + SaveName);
                                System.Threading.Thread.Sleep(100);
                            }
                        }
                    }

                    Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                        if (File.Exists(SavePath + SaveName)) {
                            try {
                                BitmapImage Temp = new BitmapImage();
                                Temp.BeginInit();
                                // OnLoad reads the image fully during EndInit and frees the file,
                                // so the delete in the catch can succeed.
                                Temp.CacheOption = BitmapCacheOption.OnLoad;
                                Temp.UriSource = new Uri(Path.Combine(SavePath, SaveName));
                                Temp.EndInit();
                                bg.Source = Temp;

                                ShowAnimation();
                            }
                            catch (Exception ex) {
                                MainData.LogMessage.WriteErrLog("Update Middle Image ex: " + ex.Message);
                                // Removing a file that would not decode lets the next check show
                                // the fallback, and forces a fresh download next time.
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // A separate check rather than an else, so a file deleted just above also
                        // reaches the fallback.
                        if (!File.Exists(SavePath + SaveName)) {
                            try {
                                BitmapImage Temp = new BitmapImage();
                                Temp.BeginInit();
                                Temp.CacheOption = BitmapCacheOption.OnLoad;
                                Temp.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                Temp.EndInit();
                                bg.Source = Temp;

                                HiddenAnimation();
                            }
                            catch {
                            }
                        }

                        // Closes the overlay only if this task opened it.
                        if (!loadingisRun) {
                            MainData.main_window.story.Stop();
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Collapsed;
                        }
                    }));
                });
                return;
            }

            // Device has no mapping: the fallback picture loads right away with the shapes hidden,
            // and the save path remains empty.
            try {
                BitmapImage Temp = new BitmapImage();
                Temp.BeginInit();
                Temp.CacheOption = BitmapCacheOption.OnLoad;
                Temp.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                Temp.EndInit();
                bg.Source = Temp;

                HiddenAnimation();
            }
            catch {
            }
        }

        /// <summary>
        /// Sets UI properties, so it must be called on the UI thread. It exits immediately while
        /// the downloaded picture is absent, which includes the time the download is in progress.
        /// In_ColorValue supplies red, green and blue in its first three bytes.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue) {
            if (!File.Exists(SavePath + SaveName)) {
                return;
            }

            // A missing key gives null; fill still changes below, but the style is kept and Tag
            // remains "Stop".
            StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;

            // All-zero RGB is treated as off: {0,0,0} gets alpha 0, so the fill is invisible,
            // while {0x20,0x80,0xFF} gets 0xFF.
            byte In_Alpha = 0xFF;
            if ((In_ColorValue[0] == 0) && (In_ColorValue[1] == 0) && (In_ColorValue[2] == 0)) {
                In_Alpha = 0x00;
            }

            // Tags go to "Stop" before the change and back to "Start" only when a style applies,
            // so each successful call gives a Tag-driven trigger a Stop-to-Start change.
            Path_extend1.Tag = "Stop";
            Path1.Tag = "Stop";

            System.Threading.Thread.Sleep(SleepTime);

            // Only alpha is taken from the input color: index 8 with {0,0,0} gives transparent
            // red, and any other color gives opaque red.
            if (ItemStylesName[In_StyleIndex].Equals("Animations_Default")) {
                StyleResource = TryFindResource("Animation_NoAnimation") as Style;

                Path_extend1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(In_Alpha, 0xFF, 0x00, 0x00));
                Path1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(In_Alpha, 0xFF, 0x00, 0x00));
            }
            else {
                Path_extend1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                Path1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(In_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
            }

            if (StyleResource != null) {
                Path1.Style = StyleResource;
                Path_extend1.Style = StyleResource;

                Path_extend1.Tag = "Start";
                Path1.Tag = "Start";
            }
        }
    }
}
