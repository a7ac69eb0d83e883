/*
 * Shows a motherboard picture with overlay shapes that preview a lighting effect on three areas,
 * plus five radio buttons that each have a highlight rectangle. The constructor finds the board's
 * image name and, on a background task, downloads the file if it is not already cached. It then
 * returns to the UI thread and either loads that file or falls back to a packaged picture and
 * hides the overlays. Radio events write an index into MainData and invoke a callback the host
 * supplies, and the Set*Style methods read those same MainData indices back. SetStyleEffect maps a
 * style index to a storyboard or a Style, colors the area shapes, and does nothing until the
 * downloaded image exists.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using UC_Mystic_Light;
using System.IO;
using System.Windows.Media;
using Windows.System;
using CS_CommonAPI;
using System.Threading.Tasks;
using System.Threading;

namespace UC_Mystic_Light.Animation_MB
{
    public partial class UC_Panel_7C37_2_X570 : UserControl
    {
        /// <summary>
        /// True once a storyboard-driven or music effect has been started; the next SetStyleEffect
        /// call on the Lighting or Style path then stops every storyboard and resets the three area
        /// shapes before applying its own effect.
        /// </summary>
        private Boolean Animations = false;
        private Style StyleResource;

        #region Animation

        /// <summary>
        /// Used when only the packaged fallback picture is available, so the effect overlays and
        /// radio buttons stay out of view while the picture itself is shown.
        /// </summary>
        private void HiddenAnimation()
        {
            this.All.Visibility = Visibility.Hidden;
            this.Animation.Visibility = Visibility.Hidden;
            this.Radio.Visibility = Visibility.Hidden;
            this.LayoutRoot.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Called only after the downloaded board image has loaded, revealing the overlays, effect
        /// layer and radio buttons together.
        /// </summary>
        private void ShowAnimation()
        {
            this.All.Visibility = Visibility.Visible;
            this.Animation.Visibility = Visibility.Visible;
            this.Radio.Visibility = Visibility.Visible;
            this.LayoutRoot.Visibility = Visibility.Visible;
        }

        #endregion


        /// <summary>
        /// One slot per area: 0 is MKTname, 1 is JRGB1, 2 is JRGB2. The generic Animations path
        /// uses only slot 0 for its single storyboard.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[3];

        /// <summary>
        /// Highlight rectangles in the same order as listRadio, so index i in both lists refers to
        /// the same selectable zone.
        /// </summary>
        private List<Rectangle> listRest = new List<Rectangle>();

        /// <summary>
        /// Radio buttons whose position in this list is also stored in their Tag and sent through
        /// MainData to the host callbacks.
        /// </summary>
        private List<RadioButton> listRadio = new List<RadioButton>();

        /// <summary>
        /// User Color Sleep Time
        /// </summary>
        private int SleepTime = 10;


        /// <summary>
        /// Indexed by In_StyleIndex in SetStyleEffect (30 entries, 0 to 29), and several indices
        /// share a name. A name starting with "Animations" selects the storyboard path, while
        /// "Animation_" does not match that prefix and selects the Style path. For example, index 2
        /// "Animations_Meteor" runs a storyboard, and index 4 "Animation_Breathing" applies a
        /// Style.
        /// </summary>
        private string[] ItemStylesName = new string[] 
        {
             "Animation_Off" ,
             "Animations_ColorRing" ,
             "Animations_Meteor" ,
             "Animations_Stack" ,
             "Animation_Breathing" ,
             "Animation_Flashing" ,
             "Animation_Doubleflashing" ,
             "Animation_NoAnimation" ,
             "Animations_Lighting" ,
             "Animation_CPUTemp" ,
             "Animation_Random",
             "Animation_MusicPOP",
             "Animation_MusicPOP",
             "Animation_Music",
             "Animation_MusicPOP",
             "Animation_Music",
             "Animations_Planetary",
             "Animations_DoubleMeteor",
             "Animations_Energy",
             "Animations_JCORSAIR_Blink",
             "Animations_JCORSAIR_Clock",
             "Animations_JCORSAIR_ColorPulse",
             "Animations_JCORSAIR_ColorShift",
             "Animations_JCORSAIR_ColorWave",
             "Animations_JCORSAIR_Marquee",
             "Animations_JCORSAIR_RainbowWave",
             "Animations_JCORSAIR_Visor",
             "Animations_RainbowFlashing",
             "Animations_RainbowDoubleflashing",
             "Animations_ColorRing",
        };
        /// <summary>
        /// Filled in by the constructor's background task. Until SavePath and SaveName are set,
        /// SetStyleEffect finds no file and returns, and they stay empty when the board has no
        /// image entry.
        /// </summary>
        private string DownloadUrl = string.Empty;
        private string SavePath = string.Empty;
        private string SaveName = string.Empty;

        /// <summary>
        /// Device is matched against the first comma-separated field of each image-definition
        /// entry. LayoutRoot stays hidden until the image has been resolved, either downloaded or
        /// replaced by the fallback.
        /// </summary>
        public UC_Panel_7C37_2_X570(string Device)
        {

            InitializeComponent();
            #region GetImage
            this.LayoutRoot.Visibility = Visibility.Hidden;
            string imageName = string.Empty;
            // Each entry reads "device,MKT filter,image file". The first entry whose device
            // matches and whose filter is empty or contained in PlatformInfo.MKT wins. For
            // example, "X,,a.png" matches Device "X" on any platform and gives imageName "a.png".
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; ++i)
            {
                //帶入DataCenter裡不同MotherBoard去定義不同PNG檔       
                string[] temp = DataCenter.List_Device_Image_Define[i].Split(',');
                if (temp[0].Equals(Device))
                {
                    // An empty second field acts as a wildcard. A non-empty one must appear as a
                    // substring of the platform's MKT string.
                    if (temp[1] == "" || DataCenter.PlatformInfo.MKT.Contains(temp[1]))
                    {
                        imageName = temp[2];
                        break;
                    }
                }
            }

            // With no matching entry, nothing is downloaded and the packaged fallback is shown at
            // once in the else branch.
            if (imageName != string.Empty)
            {
                // Downloading runs off the UI thread. Every UI access inside goes through the
                // application Dispatcher, with Invoke for the one read and BeginInvoke for the
                // updates.
                Task.Factory.StartNew(() =>
                {
                    //取得Loading是否有出現
                    Boolean loadingisRun = (Boolean)Application.Current.Dispatcher.Invoke(new Func<Boolean>(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible)));

                    // loadingisRun records whether the loading overlay was already visible. Only
                    // when this code showed it does the final UI step stop and collapse it, so an
                    // overlay owned by someone else is left alone.
                    if (!loadingisRun)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }));
                    }
                    //判斷簡中
                    if (DataCenter.PlatformInfo.OS_LCID == 0x804 || DataCenter.PlatformInfo.DisplayLCID == 0x804 || Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion == "CN")
                    {
                        // A simplified-Chinese OS or display locale, or a CN home region, selects
                        // the regional download host. Every other case uses the default host, and
                        // both append the same image file name.
                        DownloadUrl = " https://liveupdate-cn.example/autobios/product_pic/MB/" + imageName;
                    }
                    else
                    {
                        DownloadUrl = " https://liveupdate.example/autobios/product_pic/MB/" + imageName;
                    }

              // The cached file lives under ProgramData, so a later construction for the same
              // board reuses it and skips the download entirely.
              SavePath = DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\Mystic Light\\images\\MiddleZone\\Style_Button_MB\\";
              SaveName = imageName;
              // Download attempts happen only when the cached file is missing.
              if (!File.Exists(SavePath + SaveName))
              {
                        // Up to three download attempts are made, with 100 ms between failed ones.
                        // The loop exits on the first success, and if all three fail it ends with
                        // the file still missing, so the fallback picture is used.
                        for (int i = 0; i < 3; ++i)
                        {
                            if (C_Web.Download(DownloadUrl, SavePath, SaveName))
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath+ SaveName);
                                // After a reported success, the code polls up to three times, 100
                                // ms apart, for the file to appear on disk before moving on. It
                                // continues even if the file is still absent.
                                for (int k = 0; k < 3; ++k)
                                {
                                    if (File.Exists(SavePath + SaveName))
                                        break;

                                    Thread.Sleep(100);
                                    MainData.LogMessage.WriteErrLog("wait image create: " + (k+ 1));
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

                    // The rest runs on the UI thread because it touches bg and the overlay
                    // elements. The two File.Exists checks are sequential, not else-branches, so a
                    // failed load can still fall through to the fallback.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // A present file is decoded and shown, and only in this case do the
                        // overlays become visible.
                        if (File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage bi = new BitmapImage();
                                bi.BeginInit();
                                // OnLoad reads the whole image during EndInit. The cached file is
                                // therefore not held open afterwards, and it can be deleted or
                                // replaced later.
                                bi.CacheOption = BitmapCacheOption.OnLoad;
                                bi.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
                                bi.EndInit();
                                bg.Source = bi;
                                ShowAnimation();
                            }
                            catch (Exception ex)
                            {
                                MainData.LogMessage.WriteErrLog("Update Middle Image ex: " + ex.Message);
                                // A file that fails to decode is deleted. The next check then sees
                                // it missing and shows the fallback, and a later construction
                                // downloads it again.
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // Reached when the download never produced the file or when the decode
                        // above deleted it.
                        if (!File.Exists(SavePath + SaveName))
                        {
                            try
                            {

                                BitmapImage bi = new BitmapImage();
                                bi.BeginInit();
                                bi.CacheOption = BitmapCacheOption.OnLoad;
                                // A packaged resource replaces the board picture, and the overlays
                                // are hidden because their shapes belong to the real board image.
                                bi.UriSource = new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png", UriKind.Absolute);
                                bi.EndInit();
                                bg.Source = bi;

                                HiddenAnimation();
                            }
                            catch
                            {

                            }
                        }

                        // This closes the loading overlay only if this constructor opened it,
                        // matching the check taken at the start of the task.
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
                // With no image name, the fallback is applied synchronously. SavePath stays empty,
                // so SetStyleEffect returns immediately for the lifetime of this control.
                try
                {
                    BitmapImage bi = new BitmapImage();
                    bi.BeginInit();
                    bi.CacheOption = BitmapCacheOption.OnLoad;
                    bi.UriSource = new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png", UriKind.Absolute);
                    bi.EndInit();
                    bg.Source = bi;

                    HiddenAnimation();
                }
                catch
                {

                }
            }

            #endregion


            // Rect1 to Rect5 and the five radios are added in matching order, and that order fixes
            // the indices used by every callback below.
            this.listRest.Add(this.Rect1);
            this.listRest.Add(this.Rect2);
            this.listRest.Add(this.Rect3);
            this.listRest.Add(this.Rect4);
            this.listRest.Add(this.Rect5);
            this.listRadio.Add(this.MysticLight);
            this.listRadio.Add(this.JEXTRGB1);
            this.listRadio.Add(this.JEXTRGB2);
            this.listRadio.Add(this.JRAINBOW1);
            this.listRadio.Add(this.JRAINBOW2);
            // Mouse events recover the index from Tag, while Checked switches on the control's
            // Name. Both yield the same 0 to 4 index for a given button.
            for (int i = 0; i < listRadio.Count; i++)
            {
                this.listRadio[i].Tag = i.ToString();
                this.listRadio[i].MouseEnter += new System.Windows.Input.MouseEventHandler(this.UC_Panel_7C37_2_X570_MouseEnter);
                this.listRadio[i].MouseLeave += new System.Windows.Input.MouseEventHandler(this.UC_Panel_7C37_2_X570_MouseLeave);
                this.listRadio[i].Checked += new RoutedEventHandler(this.UC_Panel_7C37_2_X570_Checked);
            }
        }




        #region Radio Event

        /// <summary>
        /// The Name-to-index mapping here must agree with the listRadio order. Any other name
        /// leaves the index unchanged and invokes nothing. CheckedCallback must be assigned before
        /// a radio can be checked, because Invoke on a null delegate throws.
        /// </summary>
        private void UC_Panel_7C37_2_X570_Checked(object sender, RoutedEventArgs e)
        {
            string name = (sender as RadioButton).Name;
            switch (name)
            {
                case "MysticLight":
                    MainData.iCheckedCallBackIndex = 0;
                    this.CheckedCallback.Invoke();
                    break;
                case "JEXTRGB1":
                    MainData.iCheckedCallBackIndex = 1;
                    this.CheckedCallback.Invoke();
                    break;
                case "JEXTRGB2":
                    MainData.iCheckedCallBackIndex = 2;
                    this.CheckedCallback.Invoke();
                    break;
                case "JRAINBOW1":
                    MainData.iCheckedCallBackIndex = 3;
                    this.CheckedCallback.Invoke();
                    break;
                case "JRAINBOW2":
                    MainData.iCheckedCallBackIndex = 4;
                    this.CheckedCallback.Invoke();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Tag holds the list index as a string, for example "2" for JEXTRGB2, which becomes 2
        /// here. MouseLeaveCallback must be set before the pointer can leave a button.
        /// </summary>
        private void UC_Panel_7C37_2_X570_MouseLeave(object sender, MouseEventArgs e)
        {
            int result = Convert.ToInt32((sender as RadioButton).Tag);
            MainData.iLeaveCallBackIndex = result;
            this.MouseLeaveCallback.Invoke();
        }

        /// <summary>
        /// Same Tag-to-index route as the leave handler, passing the index to the host through
        /// MainData.iEnterCallBackIndex before invoking MouseEnterCallback.
        /// </summary>
        private void UC_Panel_7C37_2_X570_MouseEnter(object sender, MouseEventArgs e)
        {
            int result = Convert.ToInt32((sender as RadioButton).Tag);
            MainData.iEnterCallBackIndex = result;
            this.MouseEnterCallback.Invoke();
        }



        #endregion


        /// <summary>
        /// Backing fields for the three callback properties. Each is null until the host assigns
        /// it.
        /// </summary>
        private Func<object> mouse_enter_Callback;
        private Func<object> mouse_leave_Callback;
        private Func<object> checked_Callback;


        /// <summary>
        /// Uses the index stored by the last MouseEnter. An index outside 0 to 4 would throw from
        /// the list indexer.
        /// </summary>
        public void SetMouseEnterStyle()
        {
            ////強制設定
            this.listRest[MainData.iEnterCallBackIndex].Opacity = 0.2;
        }
        /// <summary>
        /// A checked zone keeps a faint 0.1 highlight when the pointer leaves, and an unchecked one
        /// returns to fully transparent.
        /// </summary>
        public void SetMouseLeaveStyle()
        {
            //檢查是否有被鎖住
            if (this.listRadio[MainData.iLeaveCallBackIndex].IsChecked.Value == true)
            {
                this.listRest[MainData.iLeaveCallBackIndex].Opacity = 0.1;
                return;
            }
            else
            {
                this.listRest[MainData.iLeaveCallBackIndex].Opacity = 0;
            }
        }
        /// <summary>
        /// Checking the radio first and then clearing every rectangle leaves selection visible only
        /// through the radio state. If the radio was not already checked, setting IsChecked raises
        /// Checked, which runs the Checked handler and invokes CheckedCallback with the same index.
        /// </summary>
        public void SetCheckedStyle()
        {
            this.listRadio[MainData.iCheckedCallBackIndex].IsChecked = true;
            foreach (Rectangle item in this.listRest)
            {
                item.Opacity = 0;
            }
        }

        /// <summary>
        /// MouseEnterCallback, MouseLeaveCallback and CheckedCallback are plain accessors. The Func
        /// return value is never used by this class.
        /// </summary>
        public Func<object> MouseEnterCallback
        {
            get
            {
                return this.mouse_enter_Callback;
            }
            set
            {
                this.mouse_enter_Callback = value;
            }
        }

        public Func<object> MouseLeaveCallback
        {
            get
            {
                return this.mouse_leave_Callback;
            }
            set
            {
                this.mouse_leave_Callback = value;
            }
        }

        public Func<object> CheckedCallback
        {
            get
            {
                return this.checked_Callback;
            }
            set
            {
                this.checked_Callback = value;
            }
        }

        /// <summary>
        /// Resets every zone to unselected and unhighlighted. Unchecking the radios raises no
        /// Checked events, so no callback runs.
        /// </summary>
        public void ClearAllRect()
        {
            foreach (Rectangle item in this.listRest)
            {
                item.Opacity = 0;
            }
            foreach (RadioButton item in this.listRadio)
            {
                item.IsChecked = false;
            }
        }

        /// <summary>
        /// In_Area selects 0 MKTname, 1 JRGB1 or 2 JRGB2, and In_AllArea applies the effect to all
        /// three. In_ColorValue must hold at least three bytes in R, G, B order, and In_StyleIndex
        /// must fall within ItemStylesName.
        /// </summary>
        public void SetStyleEffect(Boolean In_AllArea, Int32 In_Area, Int32 In_StyleIndex, Byte[] In_ColorValue)
        {
            // Effects apply only when the downloaded board image is on disk, so while the fallback
            // picture is shown this method does nothing.
            if (!System.IO.File.Exists(SavePath + SaveName))
            {
                return;
            }

            // Areas above 2 have no shape or storyboard slot. A negative area is allowed but only
            // takes effect together with In_AllArea.
            if (In_Area > 2)
            {
                return;
            }
            // Alpha follows the color. Black (0,0,0) gives alpha 0, so the shape becomes
            // transparent and reads as off, while (255,0,0) gives an opaque red.
            byte OnOff = 0xFF;
            //不開燈
            if (In_ColorValue[0] == 0x00 && In_ColorValue[1] == 0x00 && In_ColorValue[2] == 0x00)
                OnOff = 0x00;

          
            // The generic effect layer is hidden first, and only the generic storyboard branch
            // below makes it visible again.
            Animation.Visibility = Visibility.Hidden;
            // IndexOf equal to 0 means the name begins with "Animations". For example
            // "Animations_Stack" enters this branch, while "Animation_Flashing" goes to the Style
            // branch at the end.
            if (this.ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                {
                    // Blocks the calling thread for SleepTime (10 ms) before the storyboard
                    // changes.
                    Thread.Sleep(SleepTime);
                    // Names outside the exclusion list reach the switch, where four of them
                    // recolor their own preview shapes. Other names, such as
                    // "Animations_RainbowFlashing", fall to the default case and keep their
                    // current colors.
                    if (!this.ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow") && !this.ItemStylesName[In_StyleIndex].Equals("Animations_Lighting") && !this.ItemStylesName[In_StyleIndex].Equals("Animations_ColorRing") && !ItemStylesName[In_StyleIndex].Equals("Animations_Planetary") && !ItemStylesName[In_StyleIndex].Equals("Animations_DoubleMeteor") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Blink") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Clock") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorPulse") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorShift") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorWave") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_RainbowWave") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Visor"))
                    {
                        // Each case fills a trio of shapes that belong to that effect's preview,
                        // using the same alpha rule as the area shapes.
                        switch (this.ItemStylesName[In_StyleIndex])
                        {
                            case "Animations_Meteor":
                                this.JRGB3.Fill = new SolidColorBrush(Color.FromArgb(OnOff, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.MKTname2.Fill = new SolidColorBrush(Color.FromArgb(OnOff, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.JRGB4.Fill = new SolidColorBrush(Color.FromArgb(OnOff, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                break;
                            case "Animations_Stack":
                                this.JRGB37.Fill = new SolidColorBrush(Color.FromArgb(OnOff, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.MKTname19.Fill = new SolidColorBrush(Color.FromArgb(OnOff, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.JRGB38.Fill = new SolidColorBrush(Color.FromArgb(OnOff, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                break;
                            case "Animations_Energy":
                                this.JRGB13.Fill = new SolidColorBrush(Color.FromArgb(OnOff, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.MKTname7.Fill = new SolidColorBrush(Color.FromArgb(OnOff, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.JRGB14.Fill = new SolidColorBrush(Color.FromArgb(OnOff, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                break;
                            case "Animations_JCORSAIR_Marquee":
                                this.JRGB27.Fill = new SolidColorBrush(Color.FromArgb(OnOff, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.MKTname14.Fill = new SolidColorBrush(Color.FromArgb(OnOff, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                this.JRGB28.Fill = new SolidColorBrush(Color.FromArgb(OnOff, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                break;
                            default:
                                break;
                        }

                    }

                    // Per-area storyboards are looked up as "<style name>_<area>". For example
                    // "Animations_Lighting_1" is the one for the JRGB1 area.
                    if (this.ItemStylesName[In_StyleIndex].Equals("Animations_Lighting") || this.ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow"))
                    {
                        // A running generic storyboard or music effect is first stopped. The three
                        // area shapes then get opaque red and the "Animation_NoAnimation" style,
                        // giving the per-area storyboards a known starting state.
                        if (this.Animations)
                        {
                            for (int i = 0; i < this.Array_Storyboard.Length; i++)
                            {
                                if (this.Array_Storyboard[i] != null)
                                {
                                    this.Array_Storyboard[i].Stop();
                                }
                            }
                            this.JRGB1.Tag = "Stop";
                            this.MKTname.Tag = "Stop";
                            this.JRGB2.Tag = "Stop";
                            this.JRGB1.Fill = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0, 0));
                            this.MKTname.Fill = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0, 0));
                            this.JRGB2.Fill = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0, 0));
                            this.JRGB1.Style = (TryFindResource("Animation_NoAnimation") as Style);
                            this.MKTname.Style = (TryFindResource("Animation_NoAnimation") as Style);
                            this.JRGB2.Style = (TryFindResource("Animation_NoAnimation") as Style);
                            this.JRGB1.Tag = "Start";
                            this.MKTname.Tag = "Start";
                            this.JRGB2.Tag = "Start";

                            this.Animations = false;
                        }


                        // For all areas, all three slots are refilled and each found storyboard
                        // begins. A missing resource leaves its slot null and is skipped.
                        if (In_AllArea)
                        {
                            for (int i = 0; i < this.Array_Storyboard.Length; i++)
                            {
                                this.Array_Storyboard[i] = (this.TryFindResource(this.ItemStylesName[In_StyleIndex] + "_" + i) as Storyboard);
                                if (this.Array_Storyboard[i] != null)
                                {
                                    this.Array_Storyboard[i].Begin();
                                }
                            }
                        }
                        else if (In_Area > -1)
                        {
                            // Only the selected area's Tag is set to "Stop" before its storyboard
                            // is replaced. A negative In_Area never reaches this switch.
                            switch (In_Area)
                            {
                                case 0:
                                    this.MKTname.Tag = "Stop";
                                    break;
                                case 1:
                                    this.JRGB1.Tag = "Stop";
                                    break;
                                case 2:
                                    this.JRGB2.Tag = "Stop";
                                    break;
                                default:
                                    break;
                            }
                            //!--Reset
                            this.Array_Storyboard[In_Area] = (this.TryFindResource(this.ItemStylesName[In_StyleIndex] + "_" + In_Area) as Storyboard);
                            // The storyboard at index In_Area replaces that slot's previous entry
                            // and begins only if the resource was found.
                            if (this.Array_Storyboard[In_Area] != null)
                            {
                                this.Array_Storyboard[In_Area].Begin();
                            }
                        }

                    }
                    else if (this.ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
                    {
                        // All three slots are filled from the "Animations_Rainbow_<i>"
                        // storyboards, whatever In_Area says.
                        for (int i = 0; i < this.Array_Storyboard.Length; i++)
                        {
                            this.Array_Storyboard[i] = (this.TryFindResource("Animations_Rainbow" + "_" + i) as Storyboard);
                            if (this.Array_Storyboard[i] != null)
                            {
                                this.Array_Storyboard[i].Begin();
                            }


                        }

                    }
                    else
                    {
                        // The storyboards still in the slots are stopped before slot 0 is replaced.
                        for (int i = 0; i < this.Array_Storyboard.Length; i++)
                        {
                            if (this.Array_Storyboard[i] != null)
                            {
                                this.Array_Storyboard[i].Stop();
                            }
                        }
                        // Setting the flag here makes the next Style or Lighting call stop this
                        // storyboard and reset the area shapes.
                        this.Animations = true;
                        this.Animation.Visibility = Visibility.Visible;
                        // The storyboard resource key is the style name itself with no area
                        // suffix, for example "Animations_Meteor". Only slot 0 is used.
                        this.Array_Storyboard[0] = (this.TryFindResource(this.ItemStylesName[In_StyleIndex]) as Storyboard);
                        if (this.Array_Storyboard[0] != null)
                        {
                            this.Array_Storyboard[0].Begin();
                        }
                    }
                }
            }
            else
            {
                // Looked up once here and applied below to one or all area shapes. If
                // TryFindResource finds nothing, colors still change but styles are left as they
                // were.
                this.StyleResource = (TryFindResource(this.ItemStylesName[In_StyleIndex]) as Style);
                // Clears any storyboard effect left from an earlier call, using the same red reset
                // as the Lighting path, before a Style takes over.
                if (this.Animations)
                {
                    for (int i = 0; i < this.Array_Storyboard.Length; i++)
                    {
                        if (this.Array_Storyboard[i] != null)
                        {
                            this.Array_Storyboard[i].Stop();
                        }

                    }
                    this.JRGB1.Tag = "Stop";
                    this.MKTname.Tag = "Stop";
                    this.JRGB2.Tag = "Stop";
                    this.JRGB1.Fill = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0, 0));
                    this.MKTname.Fill = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0, 0));
                    this.JRGB2.Fill = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0, 0));
                    this.JRGB1.Style = (TryFindResource("Animation_NoAnimation") as Style);
                    this.MKTname.Style = (TryFindResource("Animation_NoAnimation") as Style);
                    this.JRGB2.Style = (TryFindResource("Animation_NoAnimation") as Style);
                    this.JRGB1.Tag = "Start";
                    this.MKTname.Tag = "Start";
                    this.JRGB2.Tag = "Start";
                    this.Animations = false;
                }

                // Music styles always cover all three areas and set the flag, so the next Style
                // call resets them first.
                if (ItemStylesName[In_StyleIndex].Equals("Animation_Music") || ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP"))
                {
                    Animations = true;
                    In_AllArea = true;
                }

                // All three slots are stopped and the three shapes are recolored. The found Style
                // is then assigned to each, with Tag bracketing the change as "Stop" and then
                // "Start".
                if (In_AllArea)
                {
                    for (int i = 0; i < this.Array_Storyboard.Length; i++)
                    {
                        if (this.Array_Storyboard[i] != null)
                        {
                            this.Array_Storyboard[i].Stop();
                        }
                    }
                    this.JRGB1.Tag = "Stop";
                    this.MKTname.Tag = "Stop";
                    this.JRGB2.Tag = "Stop";
                    // Blocks the calling thread for SleepTime (10 ms) between the stop and the
                    // recolor.
                    System.Threading.Thread.Sleep(SleepTime);
                    this.JRGB1.Fill = new SolidColorBrush(Color.FromArgb(OnOff, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.MKTname.Fill = new SolidColorBrush(Color.FromArgb(OnOff, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.JRGB2.Fill = new SolidColorBrush(Color.FromArgb(OnOff, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    if (this.StyleResource != null)
                    {
                        this.JRGB1.Style = this.StyleResource;
                        this.MKTname.Style = this.StyleResource;
                        this.JRGB2.Style = this.StyleResource;
                        this.JRGB1.Tag = "Start";
                        this.MKTname.Tag = "Start";
                        this.JRGB2.Tag = "Start";
                    }
                }
                else
                {
                    // With In_AllArea false and In_Area -1, no shape changes.
                    if (In_Area > -1)
                    {
                        // Only the chosen area's storyboard is stopped, so the other areas keep
                        // running.
                        if (this.Array_Storyboard[In_Area] != null)
                        {
                            this.Array_Storyboard[In_Area].Stop();
                        }
                        switch (In_Area)
                        {
                            case 0:
                                // Area 0 updates MKTname, area 1 updates JRGB1 and area 2 updates
                                // JRGB2. The color is applied even when no Style was found, but
                                // the Tag and Style swap happens only when one was.
                                this.MKTname.Fill = new SolidColorBrush(Color.FromArgb(OnOff, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (this.StyleResource != null)
                                {
                                    this.MKTname.Tag = "Stop";
                                    System.Threading.Thread.Sleep(SleepTime);
                                    this.MKTname.Style = this.StyleResource;
                                    this.MKTname.Tag = "Start";
                                }
                                break;
                            case 1:
                                this.JRGB1.Fill = new SolidColorBrush(Color.FromArgb(OnOff, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (this.StyleResource != null)
                                {
                                    this.JRGB1.Tag = "Stop";
                                    System.Threading.Thread.Sleep(SleepTime);
                                    this.JRGB1.Style = this.StyleResource;
                                    this.JRGB1.Tag = "Start";
                                }
                                break;
                            case 2:
                                this.JRGB2.Fill = new SolidColorBrush(Color.FromArgb(OnOff, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (this.StyleResource != null)
                                {
                                    this.JRGB2.Tag = "Stop";
                                    System.Threading.Thread.Sleep(SleepTime);
                                    this.JRGB2.Style = this.StyleResource;
                                    this.JRGB2.Tag = "Start";
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
        }
    }
}
