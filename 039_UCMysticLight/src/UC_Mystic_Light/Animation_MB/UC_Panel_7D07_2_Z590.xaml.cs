/*
 * Shows a motherboard picture with lighting overlays and mirrors the lighting effect chosen for
 * each of three zones. The constructor looks up the picture name for a device code. A background
 * task then downloads the picture if it is not cached, and the UI thread shows either that picture
 * with overlays or a built-in fallback with overlays hidden, raising and lowering the shared
 * loading overlay around the work. SetStyleEffect maps a style index to a named storyboard or
 * style resource and applies it to one zone or to all three. The Animations flag and
 * Array_Storyboard carry state between calls, so a running storyboard effect is stopped and the
 * zones are reset before a plain style takes over.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Windows.System.UserProfile;

namespace UC_Mystic_Light.Animation_MB
{
	public partial class UC_Panel_7D07_2_Z590 : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector
	{
		/// <summary>
		/// True while a storyboard effect or a music style owns the zones; the next switch to a
		/// Lighting or plain style effect first stops all storyboards and resets the three paths to
		/// red with the Animation_NoAnimation style, then clears this flag.
		/// </summary>
		private bool Animations = false;
		/// <summary>
		/// Style looked up by name in the latest SetStyleEffect call; it stays null when no
		/// resource of that name exists, and the branches that read it then change fills only.
		/// </summary>
		private Style StyleResource;

		#region 模式切換影響燈效時間

		/// <summary>
		/// Used when only the fallback picture is shown. It hides every overlay layer but keeps
		/// LayoutRoot visible, so the picture still appears after the constructor hid it.
		/// </summary>
		private void HiddenAnimation()
		{
			path_for_Velnefen.Visibility = Visibility.Hidden;
			Animation1.Visibility = Visibility.Hidden;
			bg_Top.Visibility = Visibility.Hidden;

			path_for_Velnefen_JRGB.Visibility = Visibility.Hidden;
			Animation2.Visibility = Visibility.Hidden;

			LayoutRoot.Visibility = Visibility.Visible;
		}

		/// <summary>
		/// Counterpart of HiddenAnimation for a downloaded picture. It makes the overlays visible
		/// again and also reveals LayoutRoot.
		/// </summary>
		private void ShowAnimation()
		{
			path_for_Velnefen.Visibility = Visibility.Visible;
			Animation1.Visibility = Visibility.Visible;
			bg_Top.Visibility = Visibility.Visible;

			path_for_Velnefen_JRGB.Visibility = Visibility.Visible;
			Animation2.Visibility = Visibility.Visible;

			LayoutRoot.Visibility = Visibility.Visible;
		}
		#endregion

        /// <summary>
        /// One slot per zone (0, 1, 2), indexed by In_Area. A generic storyboard effect uses slot 0
        /// alone, and stop loops skip empty slots.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[3];
        private List<System.Windows.Shapes.Rectangle> listRest = new List<Rectangle>();
        private List<System.Windows.Controls.RadioButton> listRadio = new List<RadioButton>();

        /// <summary>
        /// Milliseconds blocked between stopping one effect and starting the next. SetStyleEffect
        /// changes WPF elements, so it runs on the UI thread, and each sleep stalls that thread for
        /// this time.
        /// </summary>
        private int SleepTime = 10;

        /// <summary>
        /// Position is the style index passed to SetStyleEffect, and the value is the resource key
        /// looked up for it. Keys starting with "Animations" pick storyboard handling and keys
        /// starting with "Animation_" pick Style handling. Several keys repeat (MusicPOP at 11, 12
        /// and 14; Music at 13 and 15; Rainbow at 1 and 29), so different indexes give the same
        /// effect.
        /// </summary>
        private string[] ItemStylesName = new string[30] { "Animation_Off",
                                                           "Animations_Rainbow",
                                                           "Animations_Meteor",
                                                           "Animations_Stack",
                                                           "Animation_Breathing",
                                                           "Animation_Flashing",
                                                           "Animation_Doubleflashing",
                                                           "Animation_NoAnimation",
                                                           "Animations_Lighting",
                                                           "Animation_CPUTemp",
                                                           "Animation_Random",
														   "Animation_MusicPOP",
														   "Animation_MusicPOP",
                                                           "Animation_Music",
														   "Animation_MusicPOP",
														   "Animation_Music",
                                                           "Animations_ColorRing",
                                                           "Animations_Planetary",
                                                           "Animations_DoubleMeteor",
                                                           "Animations_Energy",
                                                           "Animations_JCORSAIR_Blink",
                                                           "Animations_JCORSAIR_Clock",
                                                           "Animations_JCORSAIR_ColorPulse",
                                                           "Animations_JCORSAIR_ColorShift",
                                                           "Animations_JCORSAIR_ColorWave",
                                                           "Animations_JCORSAIR_Marquee",
                                                           "Animations_JCORSAIR_Visor",
                                                           "Animations_RainbowFlashing",
                                                           "Animations_RainbowDoubleflashing",
                                                           "Animations_Rainbow" };

        /*
		 * 指定的3個部分，如果需要大家都共用一種特效，要先將自己的特效停止並且說明使用的是all
		 */
        #region 特效設定

        private string DownloadUrl = string.Empty;
        /// <summary>
        /// Folder and file name of the cached picture. They are set on the background task, and
        /// SetStyleEffect does nothing until that file exists.
        /// </summary>
        private string SavePath = string.Empty;
        private string SaveName = string.Empty;

        /// <summary>
        /// Device is matched against the first comma-separated field of each
        /// DataCenter.List_Device_Image_Define entry. Only when a picture name is found is the slow
        /// download path taken on a background task; otherwise the fallback picture is set at once.
        /// </summary>
        public UC_Panel_7D07_2_Z590(string Device)
        {
            InitializeComponent();
            // Kept hidden until a picture has been chosen, so no empty board shows while the
            // download runs. Both HiddenAnimation and ShowAnimation make it visible again.
            LayoutRoot.Visibility = Visibility.Hidden;

            string imageName = string.Empty;
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                // Entries read as device,market,image. For example, "7D07,,a.png" with Device
                // "7D07" matches any market because the market field is empty and yields "a.png".
                // The loop stops at the first entry whose device matches and whose market is empty
                // or contained in PlatformInfo.MKT.
                string[] def_temp = DataCenter.List_Device_Image_Define[i].Split(',');
                if (!def_temp[0].Equals(Device))
                {
                    //1.Device碼無需要顯示的圖片，跳過下一個資料
                    continue;
                }
                //2.契合的Device碼，也契合指定的版號市場，可用
                if (def_temp[1] == String.Empty || DataCenter.PlatformInfo.MKT.Contains(def_temp[1]))
                {
                    // An entry with fewer than three fields that still matches would throw here,
                    // so the list is expected to keep the three-field form.
                    imageName = def_temp[2];
                    break;
                }
            }

            // Only a non-empty name leads to a download. In the else branch SavePath and SaveName
            // are never set, so SetStyleEffect keeps returning early for this panel.
            if (imageName != string.Empty)
            {
                Task.Factory.StartNew(() =>
                {
                    // Invoke blocks this worker until the UI thread answers. If the loading
                    // overlay was already visible, someone else owns it, and this task neither
                    // shows nor later hides it.
                    bool loadingisRun = Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));
                    if (loadingisRun == false)
                        Application.Current.Dispatcher.BeginInvoke(new Action(()=> { MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible; MainData.main_window.story.Begin(); }));

                    //會有兩個地區URL要篩選，這裡目前是寫死
                    if (DataCenter.PlatformInfo.OS_LCID == 2052 || DataCenter.PlatformInfo.DisplayLCID == 2052 || GlobalizationPreferences.HomeGeographicRegion == "CN")
                    {
                        // The host is chosen from the OS or display locale ID being 2052 or the
                        // home region being "CN"; any other setting uses the second host.
                        DownloadUrl = " https://cn.update.example/autobios/product_pic/MB/" + imageName;
                    }
                    else
                    {
                        DownloadUrl = " https://update.example/autobios/product_pic/MB/" + imageName;
                    }

                    // The cache folder is fixed under ProgramData. A file already present there is
                    // reused and never downloaded again.
                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"PELRAVEL Center\Mystic Light\images\MiddleZone\Style_Button_MB\";
                    SaveName = imageName;


                    if (!File.Exists(SavePath + SaveName))
                    {
                        // Up to three attempts, with 100 ms between failures. If all fail, the
                        // file is still missing and the UI step falls back to the built-in
                        // picture.
                        for (int i = 0; i < 3; i++)//3次下載都失敗畫面顯示Hide
                        {
                            if (CS_CommonAPI.C_Web.Download(DownloadUrl, SavePath, SaveName))
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);
                                // After a reported success the file may not be visible yet. This
                                // waits up to 3 × 100 ms for it and then goes on even if it never
                                // appears.
                                for (int j = 0; j < 3; j++)
                                {
                                    if (File.Exists(SavePath + SaveName))
                                        break;
                                    Thread.Sleep(100);
                                    MainData.LogMessage.WriteErrLog("wait image create: " + (j + 1));
                                }
                                break;
                            }
                            else
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Fail: " + SavePath + SaveName);
                                Thread.Sleep(100);
                            }
                        }
                    }

                    //Update From
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => {

                        // Runs on the UI thread because bg and the overlays are WPF elements owned
                        // by it.
                        if (File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage logo = new BitmapImage();
                                logo.BeginInit();
                                // OnLoad reads the whole image during EndInit, so the cached file
                                // is not kept open by the bitmap.
                                logo.CacheOption = BitmapCacheOption.OnLoad;
                                logo.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
                                logo.EndInit();
                                bg.Source = logo;
                                ShowAnimation();
                            }
                            catch (Exception ex)
                            {
                                MainData.LogMessage.WriteErrLog("Update Middle Image ex: " + ex.Message);
                                // A file that fails to decode is deleted, so the independent check
                                // below finds it missing and shows the fallback. It will also be
                                // downloaded again next time.
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // This is a separate if and not an else: it catches both a failed download
                        // and a file deleted just above.
                        if (!File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage logo = new BitmapImage();
                                logo.BeginInit();
                                logo.CacheOption = BitmapCacheOption.OnLoad;
                                logo.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                logo.EndInit();
                                bg.Source = logo;
                                HiddenAnimation();
                            }
                            catch (Exception) { }
                        }

                        // The loading overlay is hidden only if this task showed it, as captured
                        // in loadingisRun.
                        if (loadingisRun == false)
                        {
                            MainData.main_window.story.Stop();
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Collapsed;
                        }

                    }));
                });
            }
            else
            {
                // No picture is defined for this device or market. The embedded picture is shown
                // with all overlays hidden.
                try
                {
                    BitmapImage logo = new BitmapImage();
                    logo.BeginInit();
                    logo.CacheOption = BitmapCacheOption.OnLoad;
                    logo.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    logo.EndInit();
                    bg.Source = logo;
                    HiddenAnimation();
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// In_Area 0, 1 and 2 select path_for_Velnefen, path_for_Velnefen_JRGB_1 and
        /// path_for_Velnefen_JRGB_2. In_AllArea applies the effect to all three, and In_ColorValue
        /// must hold at least three bytes (red, green, blue). The method returns at once unless the
        /// picture fetched by the constructor exists, so a panel showing the fallback picture
        /// ignores effects.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            //表示沒有下載圖片
            if (!File.Exists(SavePath + SaveName))
                return;

            //表示這個機種不支援All，而且選到了不是audio的部分
            if ((In_Area > 2 && In_StyleIndex != 30) || In_StyleIndex >= ItemStylesName.Length)
            {
                // Any In_Area above 2 ends here: with index 30 the second clause is true, since
                // ItemStylesName has 30 entries (0..29). For example, In_Area 3 with index 30
                // fails the first clause but meets the second. Any style index of 30 or more also
                // returns.
                return;
            }

            // 255 is full strength and 127 is the dimmer alpha used for path_for_Velnefen when all
            // zones share a style.
            byte alpha_temp = 255;//亮
            byte alpha_temp1 = 127;//暗

            // Pure black means off, so the full-strength alpha becomes 0 and those fills turn
            // transparent. alpha_temp1 stays 127 even for black.
            if(In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                alpha_temp = 0;//暗
            }

            // Both storyboard layers are hidden on every call and made visible again only in the
            // generic storyboard branch. A Style effect therefore shows only on the three
            // path_for_Velnefen zones.
            Animation1.Visibility = Visibility.Hidden;
            Animation2.Visibility = Visibility.Hidden;

            path_for_Velnefen.Visibility = Visibility.Visible;
            path_for_Velnefen_JRGB_1.Visibility = Visibility.Visible;
            path_for_Velnefen_JRGB_2.Visibility = Visibility.Visible;

            /*
			Animations_Music
			Animations_Weather
			保留，兩個會影響燈條狀態
			*/

            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                // The storyboard branch covers keys starting with "Animations". For example
                // "Animations_Meteor" has IndexOf 0, while "Animation_Breathing" gives -1 and goes
                // to the Style branch at the end.
                Thread.Sleep(SleepTime);

                //彩虹、打光、環色、星球、雙子星與威而剛，都不會影響AN的燈效，所以判斷這7個種類為會影響AN
                if (!(ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow") ||
                    ItemStylesName[In_StyleIndex].Equals("Animations_Lighting") ||
                    ItemStylesName[In_StyleIndex].Equals("Animations_ColorRing") ||
                    ItemStylesName[In_StyleIndex].Equals("Animations_Planetary") ||
                    ItemStylesName[In_StyleIndex].Equals("Animations_DoubleMeteor") ||
                    ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Blink") ||
                    ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Clock") ||
                    ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorPulse") ||
                    ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorShift") ||
                    ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorWave") ||
                    ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_RainbowWave") ||
                    ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Visor")))
                {
                    // Only the colour-driven storyboards listed here take the caller's colour:
                    // Meteor, Stack, Energy and Marquee get new fills on their own shapes before
                    // their storyboard starts. Other names not excluded above, such as the rainbow
                    // flashing ones, match no case and keep their fills.
                    switch (ItemStylesName[In_StyleIndex])
                    {
                        case "Animations_Meteor":
                            Meteor.Fill = new SolidColorBrush(Color.FromArgb(alpha_temp, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Meteor_JRGB_1.Fill = new SolidColorBrush(Color.FromArgb(alpha_temp, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Meteor_JRGB_2.Fill = new SolidColorBrush(Color.FromArgb(alpha_temp, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_Stack":
                            Stack.Fill = new SolidColorBrush(Color.FromArgb(alpha_temp, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Stack_JRGB_1.Fill = new SolidColorBrush(Color.FromArgb(alpha_temp, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Stack_JRGB_2.Fill = new SolidColorBrush(Color.FromArgb(alpha_temp, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_Energy":
                            Energy_for_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(alpha_temp, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Energy_JRGB_for_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(alpha_temp, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_JCORSAIR_Marquee":
                            Marquee.Fill = new SolidColorBrush(Color.FromArgb(alpha_temp, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            ColorWave_JRGB_3.Fill = new SolidColorBrush(Color.FromArgb(alpha_temp, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            ColorWave_JRGB_4.Fill = new SolidColorBrush(Color.FromArgb(alpha_temp, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                    }
                }

                // Lighting uses up to three storyboards keyed "Animations_Lighting_0" to "_2", one
                // per zone, and not the single generic storyboard.
                if (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting"))
                {
                    // Undoes a previous storyboard or music effect: it stops every slot and puts
                    // all zones back on fixed red fills and the Animation_NoAnimation style. The
                    // Tag goes Stop before and Start after the style swap, the same order used in
                    // every branch below.
                    if (Animations)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++) { if (Array_Storyboard[i] != null) Array_Storyboard[i].Stop(); }
                        path_for_Velnefen.Tag = "Stop";
                        path_for_Velnefen_JRGB_1.Tag = "Stop";
                        path_for_Velnefen_JRGB_2.Tag = "Stop";
                        path_for_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(127, 255, 0, 0));
                        path_for_Velnefen_JRGB_1.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        path_for_Velnefen_JRGB_2.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        path_for_Velnefen.Style = TryFindResource("Animation_NoAnimation") as Style;
                        path_for_Velnefen_JRGB_1.Style = TryFindResource("Animation_NoAnimation") as Style;
                        path_for_Velnefen_JRGB_2.Style = TryFindResource("Animation_NoAnimation") as Style;
                        path_for_Velnefen.Tag = "Start";
                        path_for_Velnefen_JRGB_1.Tag = "Start";
                        path_for_Velnefen_JRGB_2.Tag = "Start";
                        Animations = false;
                    }
                    // With all areas every slot is refilled and started. A missing key leaves that
                    // slot null, and stop loops skip it.
                    if (In_AllArea)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            Array_Storyboard[i] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + i) as Storyboard;
                            if (Array_Storyboard[i] != null)
                                Array_Storyboard[i].Begin();
                        }
                    }
                    else if (In_Area > -1)
                    {
                        // Outside 0..2 no Tag is set. The check at the top of the method stops
                        // most such values, and a negative In_Area skips this branch before the
                        // array index below.
                        switch (In_Area)
                        {
                            case 0:
                                path_for_Velnefen.Tag = "Stop";
                                break;
                            case 1:
                                path_for_Velnefen_JRGB_1.Tag = "Stop";
                                break;
                            case 2:
                                path_for_Velnefen_JRGB_2.Tag = "Stop";
                                break;
                        }
                        // Only the chosen zone's slot is replaced, so storyboards already running
                        // in other zones carry on.
                        Array_Storyboard[In_Area] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + In_Area) as Storyboard;
                        if (Array_Storyboard[In_Area] != null)
                            Array_Storyboard[In_Area].Begin();
                    }
                }
                else
                {
                    // Starts the per-zone rainbow storyboards ("Animations_Rainbow_0" to "_2") in
                    // all three slots.
                    if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            Array_Storyboard[i] = TryFindResource("Animations_Rainbow" + "_" + i) as Storyboard;
                            if (Array_Storyboard[i] != null)
                                Array_Storyboard[i].Begin();
                        }
                    }
                    else if (ItemStylesName[In_StyleIndex].Equals("Animations_Weather"))
                    {
                        // Stops all storyboards and gives every zone a fixed orange with
                        // Animation_NoAnimation, dimmer on path_for_Velnefen. The flag is set so
                        // the next plain style resets the zones.
                        Animations = true;
                        for (int i = 0; i < Array_Storyboard.Length; i++) { if (Array_Storyboard[i] != null) Array_Storyboard[i].Stop(); }
                        Thread.Sleep(SleepTime);
                        StyleResource = TryFindResource("Animation_NoAnimation" ) as Style;
                        path_for_Velnefen.Tag = "Stop";
                        path_for_Velnefen_JRGB_1.Tag = "Stop";
                        path_for_Velnefen_JRGB_2.Tag = "Stop";
                        Thread.Sleep(SleepTime);
                        path_for_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(alpha_temp1, 255, 148, 018));
                        path_for_Velnefen_JRGB_1.Fill = new SolidColorBrush(Color.FromArgb(alpha_temp, 255, 148, 018));
                        path_for_Velnefen_JRGB_2.Fill = new SolidColorBrush(Color.FromArgb(alpha_temp, 255, 148, 018));
                        if (StyleResource != null)
                        {
                            path_for_Velnefen.Style = StyleResource;
                            path_for_Velnefen_JRGB_1.Style = StyleResource;
                            path_for_Velnefen_JRGB_2.Style = StyleResource;
                            path_for_Velnefen.Tag = "Start";
                            path_for_Velnefen_JRGB_1.Tag = "Start";
                            path_for_Velnefen_JRGB_2.Tag = "Start";
                        }
                    }
                    else
                    {
                        // Generic storyboard effects ignore In_Area: all slots are stopped, the
                        // two overlay layers hidden at the top are shown again, and one storyboard
                        // named exactly after the style runs in slot 0.
                        Animations = true;
                        for (int i = 0; i < Array_Storyboard.Length; i++) { if (Array_Storyboard[i] != null) Array_Storyboard[i].Stop(); }
                        Thread.Sleep(SleepTime);
                        Animation1.Visibility = Visibility.Visible;
                        Animation2.Visibility = Visibility.Visible;
                        // Slots 1 and 2 keep their stopped storyboards, which later stop loops
                        // stop again harmlessly.
                        Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                    }
                }
            }
            else
            {
                // A plain style is applied through the path's Style property, so the key must name
                // a Style resource. If it names anything else, the as-cast leaves null.
                StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
                // Same reset as in the Lighting branch, needed because a storyboard still running
                // would keep driving the zones under the new style.
                if (Animations)
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++) { if (Array_Storyboard[i] != null) Array_Storyboard[i].Stop(); }
                    path_for_Velnefen.Tag = "Stop";
                    path_for_Velnefen_JRGB_1.Tag = "Stop";
                    path_for_Velnefen_JRGB_2.Tag = "Stop";
                    path_for_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(127, 255, 0, 0));
                    path_for_Velnefen_JRGB_1.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    path_for_Velnefen_JRGB_2.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    path_for_Velnefen.Style = TryFindResource("Animation_NoAnimation") as Style;
                    path_for_Velnefen_JRGB_1.Style = TryFindResource("Animation_NoAnimation") as Style;
                    path_for_Velnefen_JRGB_2.Style = TryFindResource("Animation_NoAnimation") as Style;
                    path_for_Velnefen.Tag = "Start";
                    path_for_Velnefen_JRGB_1.Tag = "Start";
                    path_for_Velnefen_JRGB_2.Tag = "Start";
                    Animations = false;
                }
                // Music styles always cover every zone and set the flag, so the next style change
                // passes through the reset above.
                if(ItemStylesName[In_StyleIndex].Equals("Animation_Music") || ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP"))
                {
                    Animations = true;
                    In_AllArea = true;
                }

                // Order matters here: storyboards are stopped and Tags set to Stop before fills
                // and style change, and Tags go back to Start only when a style was found. With no
                // style found, all zones keep Stop and show only the new colours.
                if (In_AllArea)
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++) { if (Array_Storyboard[i] != null) Array_Storyboard[i].Stop(); }
                    path_for_Velnefen.Tag = "Stop";
                    path_for_Velnefen_JRGB_1.Tag = "Stop";
                    path_for_Velnefen_JRGB_2.Tag = "Stop";
                    Thread.Sleep(SleepTime);
                    // path_for_Velnefen gets the dimmer 127 alpha even when the colour is black,
                    // while the other two zones use alpha_temp.
                    path_for_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(alpha_temp1, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    path_for_Velnefen_JRGB_1.Fill = new SolidColorBrush(Color.FromArgb(alpha_temp, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    path_for_Velnefen_JRGB_2.Fill = new SolidColorBrush(Color.FromArgb(alpha_temp, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    if (StyleResource != null)
                    {
                        path_for_Velnefen.Style = StyleResource;
                        path_for_Velnefen_JRGB_1.Style = StyleResource;
                        path_for_Velnefen_JRGB_2.Style = StyleResource;
                        path_for_Velnefen.Tag = "Start";
                        path_for_Velnefen_JRGB_1.Tag = "Start";
                        path_for_Velnefen_JRGB_2.Tag = "Start";
                    }
                }
                else
                {
                    // A negative area with In_AllArea false does nothing. The check sits before
                    // the array index below, which would otherwise fail.
                    if (In_Area <= -1)
                        return;//不處理

                    // Stops only this zone's storyboard, so a Lighting storyboard in another zone
                    // keeps running.
                    if (Array_Storyboard[In_Area] != null)
                        Array_Storyboard[In_Area].Stop();


                    // The fill changes even when StyleResource is null. The Tag and style of the
                    // zone are swapped only when the style was found, with one SleepTime pause
                    // between Stop and the new style.
                    switch (In_Area)
                    {
                        case 0:
                            path_for_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(alpha_temp, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                path_for_Velnefen.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                path_for_Velnefen.Style = StyleResource;
                                path_for_Velnefen.Tag = "Start";
                            }
                            break;
                        case 1:
                            path_for_Velnefen_JRGB_1.Fill = new SolidColorBrush(Color.FromArgb(alpha_temp, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                path_for_Velnefen_JRGB_1.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                path_for_Velnefen_JRGB_1.Style = StyleResource;
                                path_for_Velnefen_JRGB_1.Tag = "Start";
                            }
                            break;
                        case 2:
                            path_for_Velnefen_JRGB_2.Fill = new SolidColorBrush(Color.FromArgb(alpha_temp, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                path_for_Velnefen_JRGB_2.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                path_for_Velnefen_JRGB_2.Style = StyleResource;
                                path_for_Velnefen_JRGB_2.Tag = "Start";
                            }
                            break;
                    }
                }
            }
        }
        #endregion
    }
}
