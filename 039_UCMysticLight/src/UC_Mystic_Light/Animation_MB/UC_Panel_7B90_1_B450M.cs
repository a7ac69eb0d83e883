/*
 * Two motherboard preview panels with the same workings. Each looks up a picture name for its
 * device in a shared definition list and downloads that picture in the background while the main
 * window's loading overlay runs. It then shows the picture with three lighting overlay shapes, or
 * a packaged picture with the overlays hidden. SetStyleEffect maps a style index and an RGB triple
 * onto those shapes, but only once the downloaded file exists at the path the background task
 * sets. The panels differ only in the default-effect fill: red in UC_Panel_7B90_1_B450M and white
 * in UC_Panel_7B90_2_B450M.
 */
using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using Windows.Globalization;
using Windows.System.UserProfile;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_7B90_1_B450M.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7B90_1_B450M : UserControl
    {
		/// <summary>
		/// Used whenever only the packaged fallback picture is shown. It hides the three overlays
		/// but makes LayoutRoot visible, undoing the Hidden state set in the constructor.
		/// </summary>
		private void HiddenAnimation()
        {
			Path1.Visibility = Visibility.Hidden;
			Path_jrgb1.Visibility = Visibility.Hidden;
			Path_jrgb2.Visibility = Visibility.Hidden;
			LayoutRoot.Visibility = Visibility.Visible;

		}
		/// <summary>
		/// Called once the downloaded picture has loaded, so the overlays appear only over that
		/// picture.
		/// </summary>
		private void ShowAnimation()
        {
			Path1.Visibility = Visibility.Visible;
			Path_jrgb1.Visibility = Visibility.Visible;
			Path_jrgb2.Visibility = Visibility.Visible;
			LayoutRoot.Visibility = Visibility.Visible;
		}
		/// <summary>
		/// Reassigned on every SetStyleEffect call before it is read; nothing else uses it.
		/// </summary>
		Style StyleResource;
        /// <summary>
        /// Milliseconds that SetStyleEffect blocks its caller after marking the shapes Stop.
        /// </summary>
        int SleepTime = 10;
        /// <summary>
        /// Position matters: In_StyleIndex indexes this array directly, so valid values are 0 to
        /// 11. Entries are resource keys, and the last one is swapped for the no-animation style in
        /// SetStyleEffect.
        /// </summary>
        string[] ItemStylesName =
        {   //Effect Style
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
            "Animations_Default",
        };

        /// <summary>
        /// Set only inside the background task. SavePath carries a trailing backslash, so plain
        /// concatenation with SaveName gives the file path.
        /// </summary>
        string DownloadUrl = string.Empty;
        string SavePath = string.Empty;
        string SaveName = string.Empty;

        public UC_Panel_7B90_1_B450M(string Device)
        {
            this.InitializeComponent();
            // The panel stays hidden until one branch below has set bg.Source.
            LayoutRoot.Visibility = Visibility.Hidden;
            // Scans for the first entry of the form device,market,picture whose device equals
            // Device and whose market field is empty or found in PlatformInfo.MKT. For example,
            // "D,,a.png" matches D on any market. A matching entry must have three or more fields.
            string imageName = string.Empty;
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                string[] StrArray = DataCenter.List_Device_Image_Define[i].Split(',');
                if (StrArray[0].Equals(Device))
                {
                    if (StrArray[1] == "" || DataCenter.PlatformInfo.MKT.Contains(StrArray[1]))
                    {
                        imageName = StrArray[2];
                        break;
                    }
                }
            }
            if (imageName != string.Empty)
            {
                // Waiting and downloading run off the UI thread; all element access goes through
                // the dispatcher.
                Task.Factory.StartNew(() =>
                {
                    // Blocks until the UI thread reports whether the loading overlay is already
                    // visible. If it was not, this task shows it now and hides it again at the
                    // end.
                    bool loadingisRun = Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));
                    if (!loadingisRun)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();

                        }), null);
                    }
                    
                    #region C_Web Download
                    // Chooses the base address from the OS locale ID, the display locale ID or the
                    // home region, then appends the picture name.
                    if (DataCenter.PlatformInfo.OS_LCID == 0x0804u || DataCenter.PlatformInfo.DisplayLCID == 0x0804u || GlobalizationPreferences.HomeGeographicRegion == "CN")
                    {
                        this.DownloadUrl = " https://update-cn.example/autobios/pelravel_product_pic/MB/" + imageName;
                    }
                    else
                    {
                        this.DownloadUrl = " https://update.example/autobios/pelravel_product_pic/MB/" + imageName;
                    }
                    this.SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\Style_Button_MB\";
                    this.SaveName = imageName;
                    // Skips the network entirely when the picture is already in the folder.
                    if (!System.IO.File.Exists(SavePath + SaveName))
                    {
                        // At most three tries, with a 100 ms pause after each failure; stops at
                        // the first success.
                        for (int i = 0; i < 3; i++)
                        {
                            if (CS_CommonAPI.C_Web.Download(this.DownloadUrl, this.SavePath, this.SaveName))
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Success: " + this.SavePath + this.SaveName);
                                // After a successful download, waits up to about 300 ms, in 100 ms
                                // steps, for the file to exist. The UI step checks again
                                // regardless.
                                for (int j = 0; j < 3; j++)
                                {
                                    if (System.IO.File.Exists(SavePath + SaveName))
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
                                MainData.LogMessage.WriteErrLog("Download Image Fail: " + this.SavePath + this.SaveName);
                                Thread.Sleep(100);
                            }

                        }
                    }
                    #endregion

                    // Runs on the UI thread because it sets the image source and visibility.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
						if (System.IO.File.Exists(SavePath + SaveName))
						{
                            try
                            {
                                var bitmapImage = new BitmapImage();
                                bitmapImage.BeginInit();
                                // With OnLoad the file is read completely during EndInit and not
                                // kept open, so deleting it below can succeed.
                                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                                bitmapImage.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));

                                bitmapImage.EndInit();

                                bg.Source = bitmapImage;
                                ShowAnimation();
                            }
                            catch (Exception ex)
                            {
                                MainData.LogMessage.WriteErrLog("Update Middle Image ex: " + ex.Message);
                                // Removes an undecodable file, so the next check shows the
                                // packaged picture and a later panel re-downloads it.
                                try { System.IO.File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
						// Not an else: it also handles the case where the catch above just deleted
						// the file.
						if (!System.IO.File.Exists(SavePath + SaveName))
						{
							try
							{
								var bitmapImage = new BitmapImage();
								bitmapImage.BeginInit();
								bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
								bitmapImage.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
								bitmapImage.EndInit();
								bg.Source = bitmapImage;
								HiddenAnimation();
							}
							catch
							{
							}
						}
						
						// Stops the loading animation only if this task started it.
						if (!loadingisRun)
						{
							MainData.main_window.story.Stop();
							MainData.main_window.Canvas_Loading.Visibility = Visibility.Collapsed;
						}

					}), null);
                });
            }
            else
            {
                // No picture is defined for this device: the packaged picture is shown right away
                // with the overlays hidden, and no download happens.
                try
                {
                    var bitmapImage = new BitmapImage();
                    bitmapImage.BeginInit();
                    bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                    bitmapImage.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    bitmapImage.EndInit();
                    bg.Source = bitmapImage;
                    HiddenAnimation();
                }
                catch
                {
                }
            }
            
        }
        /// <summary>
        /// Sets the fill and effect style of all three overlay shapes. In_StyleIndex must be 0 to
        /// 11, and the first three bytes of In_ColorValue are red, green and blue.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // Does nothing unless the downloaded picture is on disk, so no effect is drawn over
            // the fallback picture.
            if (!System.IO.File.Exists(SavePath + SaveName)) return;


            // Null when no resource has this key. Then the shapes still get the new fill but keep
            // their previous style, and Tag stays Stop.
            StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
            // Black turns the overlays invisible: (0,0,0) sets alpha to 0, and any nonzero channel
            // keeps alpha at 255.
            byte alpha = 255;
            if(In_ColorValue[0]==0&&
            In_ColorValue[1]==0&&
            In_ColorValue[2]==0)
            {
                alpha = 0;
            }
            // Tag becomes Stop before the style changes and Start only once a style is applied, so
            // each call passes through Stop.
            Path_jrgb1.Tag = "Stop";
            Path_jrgb2.Tag = "Stop";
            Path1.Tag = "Stop";
            System.Threading.Thread.Sleep(SleepTime);
            // Default maps to the no-animation style with a solid red fill. Alpha still follows
            // the input, so default with input (0,0,0) is transparent red.
            if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
            {
                StyleResource = TryFindResource("Animation_NoAnimation") as Style;

                Path_jrgb1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, 255, 0, 0));
                Path_jrgb2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, 255, 0, 0));
                Path1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, 255, 0, 0));
            }
            else
            {
                Path_jrgb1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                Path_jrgb2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                Path1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
            }
            
            // The three shapes always share one style.
            if (StyleResource!=null)
            {
                Path1.Style = StyleResource;
                Path_jrgb1.Style = StyleResource;
                Path_jrgb2.Style = StyleResource;
                Path_jrgb1.Tag = "Start";
                Path_jrgb2.Tag = "Start";
                Path1.Tag = "Start";
            }
        }

        
    }


    /// <summary>
    /// UC_Panel_7B90_2_B450M.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7B90_2_B450M : UserControl
    {
		/// <summary>
		/// Shows the packaged picture without overlays. LayoutRoot is made visible because the
		/// constructor hid it.
		/// </summary>
		private void HiddenAnimation()
        {
			Path1.Visibility = Visibility.Hidden;
			Path_jrgb1.Visibility = Visibility.Hidden;
			Path_jrgb2.Visibility = Visibility.Hidden;
			LayoutRoot.Visibility = Visibility.Visible;

		}
		/// <summary>
		/// Makes the overlays and the layout visible once the downloaded picture is in bg.
		/// </summary>
		private void ShowAnimation()
        {
			Path1.Visibility = Visibility.Visible;
			Path_jrgb1.Visibility = Visibility.Visible;
			Path_jrgb2.Visibility = Visibility.Visible;
			LayoutRoot.Visibility = Visibility.Visible;
		}
		/// <summary>
		/// Read only in SetStyleEffect, which reassigns it first on every call.
		/// </summary>
		Style StyleResource;
        /// <summary>
        /// Blocking pause, in milliseconds, between the Stop marking and the style change in
        /// SetStyleEffect.
        /// </summary>
        int SleepTime = 10;
        /// <summary>
        /// Indexed by In_StyleIndex without a bounds check, so only 0 to 11 are valid.
        /// Animations_Default is replaced in SetStyleEffect.
        /// </summary>
        string[] ItemStylesName =
        {   //Effect Style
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
            "Animations_Default",
        };

        /// <summary>
        /// SavePath and SaveName are written by the background task. SavePath ends in a backslash,
        /// so the two joined are the file path tested in SetStyleEffect.
        /// </summary>
        string DownloadUrl = string.Empty;
        string SavePath = string.Empty;
        string SaveName = string.Empty;

        public UC_Panel_7B90_2_B450M(string Device)
        {
            this.InitializeComponent();
            // Hidden until a picture is assigned by one of the branches below.
            LayoutRoot.Visibility = Visibility.Hidden;
            // Takes the picture name from the first device,market,picture entry with a matching
            // device whose market field is empty or contained in MKT. For example, "D,Y,b.png"
            // yields b.png only if MKT contains Y.
            string imageName = string.Empty;
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                string[] StrArray = DataCenter.List_Device_Image_Define[i].Split(',');
                if (StrArray[0].Equals(Device))
                {
                    if (StrArray[1] == "" || DataCenter.PlatformInfo.MKT.Contains(StrArray[1]))
                    {
                        imageName = StrArray[2];
                        break;
                    }
                }
            }
            if (imageName != string.Empty)
            {
                // The download runs on a worker thread, and UI changes are marshalled through the
                // dispatcher.
                Task.Factory.StartNew(() =>
                {
                    // A synchronous query of the overlay state. The result decides both whether
                    // this task shows the loading animation now and whether it stops it later.
                    bool loadingisRun = Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));
                    if (!loadingisRun)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();

                        }), null);
                    }
                    
                    #region C_Web Download
                    // The host depends on the OS locale ID, the display locale ID or the home
                    // region; the picture name is appended.
                    if (DataCenter.PlatformInfo.OS_LCID == 0x0804u || DataCenter.PlatformInfo.DisplayLCID == 0x0804u || GlobalizationPreferences.HomeGeographicRegion == "CN")
                    {
                        this.DownloadUrl = " https://update-cn.example/autobios/pelravel_product_pic/MB/" + imageName;
                    }
                    else
                    {
                        this.DownloadUrl = " https://update.example/autobios/pelravel_product_pic/MB/" + imageName;
                    }
                    // Fixed cache folder under ProgramData; the file name is the picture name from
                    // the definition list.
                    this.SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\Style_Button_MB\";
                    this.SaveName = imageName;
                    // An existing cached file skips the download loop.
                    if (!System.IO.File.Exists(SavePath + SaveName))
                    {
                        // Three attempts at most, with 100 ms between failures.
                        for (int i = 0; i < 3; i++)
                        {
                            if (CS_CommonAPI.C_Web.Download(this.DownloadUrl, this.SavePath, this.SaveName))
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Success: " + this.SavePath + this.SaveName);
                                // After success, up to three 100 ms polls for the file before
                                // handing over to the UI step.
                                for (int j = 0; j < 3; j++)
                                {
                                    if (System.IO.File.Exists(SavePath + SaveName))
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
                                MainData.LogMessage.WriteErrLog("Download Image Fail: " + this.SavePath + this.SaveName);
                                Thread.Sleep(100);
                            }

                        }
                    }
                    #endregion

                    // The rest runs on the UI thread, where bg and the overlay shapes can be
                    // changed.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
						if (System.IO.File.Exists(SavePath + SaveName))
						{
                            try
                            {
                                var bitmapImage = new BitmapImage();
                                bitmapImage.BeginInit();
                                // OnLoad decodes the file fully at EndInit and releases it.
                                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                                bitmapImage.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));

                                bitmapImage.EndInit();

                                bg.Source = bitmapImage;
                                ShowAnimation();
                            }
                            catch (Exception ex)
                            {
                                MainData.LogMessage.WriteErrLog("Update Middle Image ex: " + ex.Message);
                                // Deleting a bad file lets the next check fall back to the
                                // packaged picture and forces a fresh download next time.
                                try { System.IO.File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
						// Checked again rather than using else, so a file deleted just above still
						// gets the fallback.
						if (!System.IO.File.Exists(SavePath + SaveName))
						{
							try
							{
								var bitmapImage = new BitmapImage();
								bitmapImage.BeginInit();
								bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
								bitmapImage.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
								bitmapImage.EndInit();
								bg.Source = bitmapImage;
								HiddenAnimation();
							}
							catch
							{
							}
						}
						
						// Leaves the loading overlay alone when something else had already shown
						// it.
						if (!loadingisRun)
						{
							MainData.main_window.story.Stop();
							MainData.main_window.Canvas_Loading.Visibility = Visibility.Collapsed;
						}

					}), null);
                });
            }
            else
            {
                // Without a picture name, the packaged image is shown synchronously and the
                // overlays stay hidden.
                try
                {
                    var bitmapImage = new BitmapImage();
                    bitmapImage.BeginInit();
                    bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                    bitmapImage.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    bitmapImage.EndInit();
                    bg.Source = bitmapImage;
                    HiddenAnimation();
                }
                catch
                {
                }
            }
            
        }
        /// <summary>
        /// Restyles all three overlay shapes with one effect and one color. In_ColorValue needs at
        /// least three bytes, read as red, green and blue.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // Effects are skipped unless the downloaded picture exists on disk.
            if (!System.IO.File.Exists(SavePath + SaveName)) return;

            // A missing key leaves StyleResource null, so only the fill changes and Tag is left at
            // Stop.
            StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
            // Alpha is 0 only for (0,0,0); for example, (0,0,5) still draws fully opaque.
            byte alpha = 255;
            if (In_ColorValue[0] == 0 &&
            In_ColorValue[1] == 0 &&
            In_ColorValue[2] == 0)
            {
                alpha = 0;
            }
            // Each call sets Tag to Stop before the restyle and to Start only if a style was
            // found.
            Path_jrgb1.Tag = "Stop";
            Path_jrgb2.Tag = "Stop";
            Path1.Tag = "Stop";
            System.Threading.Thread.Sleep(SleepTime);
            // Default becomes the no-animation style with white fill, keeping the alpha computed
            // above.
            if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
            {
                StyleResource = TryFindResource("Animation_NoAnimation") as Style;
                Path_jrgb1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, 255, 255, 255));
                Path_jrgb2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, 255, 255, 255));
                Path1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, 255, 255, 255));
            }
            else
            {
                Path_jrgb1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                Path_jrgb2.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                Path1.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
            }

            // One style is applied to all three shapes, followed by Start.
            if (StyleResource != null)
            {
                Path1.Style = StyleResource;
                Path_jrgb1.Style = StyleResource;
                Path_jrgb2.Style = StyleResource;
                Path_jrgb1.Tag = "Start";
                Path_jrgb2.Tag = "Start";
                Path1.Tag = "Start";
            }
        }

        
    }
}
