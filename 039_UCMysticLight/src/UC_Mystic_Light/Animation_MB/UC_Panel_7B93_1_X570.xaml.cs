/*
 * Shows a motherboard preview panel and drives its lighting previews. The constructor looks up a
 * product image for the given device and fetches or caches it on a background task. It then shows
 * that image with the animation elements, or shows a packaged fallback image with them hidden. Six
 * radio buttons stand for indexes 0 to 5, which are shared through MainData: mouse and checked
 * handlers write an index there and then call a callback set by the owner, and the three Set*Style
 * methods read the indexes back to adjust the matching rectangle. SetStyleEffect turns a style
 * index into a name from ItemStylesName and applies colors, styles or storyboards to the LED
 * shapes; Array_Storyboard and the Animations flag carry what later calls must stop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace UC_Mystic_Light.Animation_MB
{
    public partial class UC_Panel_7B93_1_X570
    {

        /// <summary>
        /// Set true when a whole-panel storyboard or a music style starts. When it is true, the
        /// next Lighting call or non-"Animations" call first stops every storyboard and resets LED1
        /// to LED3 to red with the Animation_NoAnimation style.
        /// </summary>
        bool Animations;
        #region Private Field

        /// <summary>
        /// The style found for the last non-"Animations" name. When the resource lookup fails it is
        /// null, and the LED styles and tags are then left as they are.
        /// </summary>
        Style StyleResource = null;

        /// <summary>
        /// The three callbacks are invoked with no null check, so the owner must assign them before
        /// the matching radio button events can fire.
        /// </summary>
        private Func<object> mouse_enter_Callback = null;

        private Func<object> mouse_leave_Callback = null;

        private Func<object> checked_Callback = null;

        #endregion

        /// <summary>
        /// Used whenever the fallback image is shown. LayoutRoot is set visible here because the
        /// constructor hides it until an image has been chosen.
        /// </summary>
        private void HiddenAnimation()
        {
            this.Andy.Visibility = Visibility.Hidden;
            this.Animation.Visibility = Visibility.Hidden;
            this.Radio.Visibility = Visibility.Hidden;
            this.LayoutRoot.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Used only after the downloaded image has loaded, so the animation elements appear only
        /// over a real product image.
        /// </summary>
        private void ShowAnimation()
        {
            this.Andy.Visibility = Visibility.Visible;
            this.Animation.Visibility = Visibility.Visible;
            this.Radio.Visibility = Visibility.Visible;
            this.LayoutRoot.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// One slot per area 0 to 2, matching LED1 to LED3. For "Animations" names other than
        /// Lighting, slot 0 instead holds a single whole-panel storyboard.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[3];
        /// <summary>
        /// Kept in the same order as listRadio, so one MainData index addresses both a rectangle
        /// and its radio button.
        /// </summary>
        List<Rectangle> listRest = new List<Rectangle>();
        List<RadioButton> listRadio = new List<RadioButton>();
        /// <summary>
        /// Milliseconds the calling thread sleeps between setting an LED tag to "Stop" and applying
        /// the new fill or style.
        /// </summary>
        int SleepTime = 10;

        
        /// <summary>
        /// Indexed directly by In_StyleIndex; valid indexes run from 0 to 29. Names starting with
        /// "Animations" take the storyboard path in SetStyleEffect, and all other names are looked
        /// up as Styles. Some names repeat, so different indexes can give the same effect.
        /// </summary>
        private string[] ItemStylesName =
        {
            "Animation_Off",
            "Animations_ColorRing",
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
            "Animations_ColorRing"
        };

        /// <summary>
        /// The background task sets these three fields; SetStyleEffect does nothing unless a file
        /// exists at SavePath followed by SaveName.
        /// </summary>
        private string DownloadUrl = string.Empty;
        private string SavePath = string.Empty;
        private string SaveName = string.Empty;
        /// <summary>
        /// Each entry of List_Device_Image_Define is split on commas. Field 0 must equal Device,
        /// and field 1 must be empty or found within PlatformInfo.MKT; field 2 is then the image
        /// name. The first such entry wins, so for Device "X" and entry "X,,a.png" the name is
        /// "a.png".
        /// </summary>
        public UC_Panel_7B93_1_X570(string Device)
        {
            InitializeComponent();

            // Stays hidden until ShowAnimation or HiddenAnimation runs, which may be later, once
            // the download finishes.
            this.LayoutRoot.Visibility = Visibility.Hidden;
            string imageName = string.Empty;
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                string[] itemtmp = DataCenter.List_Device_Image_Define[i].Split(',');
                if (itemtmp[0].Equals(Device))
                {
                    if (itemtmp[1] == "" || DataCenter.PlatformInfo.MKT.Contains(itemtmp[1]))
                    {
                        imageName = itemtmp[2];
                        break;
                    }
                }
            }

            if (imageName != string.Empty)
            {
                // Download and retries block the thread, so they run on a task, and every UI
                // change is marshalled back through the dispatcher.
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    // Reads, through a synchronous Invoke, whether the loading overlay is already
                    // visible. Only a panel that started the overlay stops it later, so a panel
                    // never ends an overlay that something else started.
                    bool loadingisRun = Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));
                    if (!loadingisRun)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }));
                    }
                    // Picks one of two download hosts from the OS LCID, the display LCID and the
                    // home geographic region.
                    if (DataCenter.PlatformInfo.OS_LCID == 2052 || DataCenter.PlatformInfo.DisplayLCID == 2052 || Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion == "CN")
                    {
                        this.DownloadUrl = $" https://liveupdate-cn.example/autobios/product_pic/MB/{imageName}";
                    }
                    else
                    {
                        this.DownloadUrl = $" https://liveupdate.example/autobios/product_pic/MB/{imageName}";
                    }
                    // The image is cached under the ProgramData path; if the file is already
                    // there, no download is tried.
                    this.SavePath = $@"{DataCenter.PlatformInfo.Path_ProgramData}PELRAVEL Center\Mystic Light\images\MiddleZone\Style_Button_MB\";
                    this.SaveName = $"{imageName}";

                    // try 3 times if download fail
                    if (!File.Exists($"{SavePath}{SaveName}"))
                    {
                        // Up to three download attempts, with 100 ms between failures. After a
                        // success, it waits up to three times 100 ms for the file to appear and
                        // then stops retrying, whether or not the file showed up.
                        for (int i = 0; i < 3; i++)
                        {
                            if (CS_CommonAPI.C_Web.Download(this.DownloadUrl, this.SavePath, this.SaveName))
                            {
                                MainData.LogMessage.WriteErrLog($"Download Image Success: {SavePath}{SaveName}");
                               
                                // wait for 3 times if image cannot be created
                                for (int j = 0;j < 3; j++)
                                {
                                    if (File.Exists($"{SavePath}{SaveName}"))
                                    {
                                        break;
                                    }
                                    Thread.Sleep(100);
                                    MainData.LogMessage.WriteErrLog($"wait image create: {j + 1}");
                                }
                                break;
                            }
                            else
                            {
                                MainData.LogMessage.WriteErrLog($"Download Image Fail: {SavePath}{SaveName}");
                                Thread.Sleep(100);
                            }
                        }
                    }

                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // show default image or update new image
                        if (File.Exists($"{SavePath}{SaveName}"))
                        {
                            // With BitmapCacheOption.OnLoad the file is read fully at EndInit, so
                            // the file is not kept open by the bitmap. If decoding fails, the file
                            // is deleted, so the check below falls back and a later panel
                            // downloads it again.
                            try
                            {
                                BitmapImage logo = new BitmapImage();
                                logo.BeginInit();
                                logo.CacheOption = BitmapCacheOption.OnLoad;
                                logo.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
                                logo.EndInit();
                                this.bg.Source = logo;

                                ShowAnimation();
                            }
                            catch (Exception ex)
                            {
                                MainData.LogMessage.WriteErrLog($"Update Middle Image ex: {ex.Message}");
                                try { File.Delete($"{SavePath}{SaveName}"); } catch { }
                            }
                        }
                        // A separate check rather than an else, so that a file deleted in the
                        // catch above still leads to the fallback image.
                        if (!File.Exists($"{SavePath}{SaveName}"))
                        {
                            try
                            {
                                BitmapImage logo = new BitmapImage();
                                logo.BeginInit();
                                logo.CacheOption = BitmapCacheOption.OnLoad;
                                logo.UriSource = new Uri($"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                logo.EndInit();
                                this.bg.Source = logo;
                                HiddenAnimation();
                            }
                            catch
                            {

                            }
                        }

                        // Stops the loading overlay only when this panel started it, as recorded
                        // in loadingisRun.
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
                // No entry matched, so the fallback image is set right away on the UI thread.
                // SavePath and SaveName are never assigned on this path.
                try
                {
                    BitmapImage logo = new BitmapImage();
                    logo.BeginInit();
                    logo.CacheOption = BitmapCacheOption.OnLoad;
                    logo.UriSource = new Uri($"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    logo.EndInit();
                    this.bg.Source = logo;
                    HiddenAnimation();
                }
                catch
                {

                }
            }
            listRest.Add(Rect1);
            listRest.Add(Rect2);
            listRest.Add(Rect3);
            listRest.Add(Rect4);
            listRest.Add(Rect5);
            listRest.Add(Rect6);

            listRadio.Add(IOCover);
            listRadio.Add(MysticLight);
            listRadio.Add(JRGB1);
            listRadio.Add(JRAINBOW1);
            listRadio.Add(JRAINBOW2);
            listRadio.Add(JCORSAIR);

            // The index is stored as a string Tag, and the mouse handlers parse it back with
            // Convert.ToInt32.
            for (int i = 0; i < listRadio.Count; i++)
            {
                listRadio[i].Tag = i.ToString();
                listRadio[i].MouseEnter += UC_Panel_7B93_1_X570_MouseEnter;
                listRadio[i].MouseLeave += UC_Panel_7B93_1_X570_MouseLeave;
                listRadio[i].Checked += UC_Panel_7B93_1_X570_Checked;
            }
        }

        /// <summary>
        /// Writes the radio button's index into MainData.iCheckedCallBackIndex and then calls
        /// CheckedCallback, so the callback can read the new value. SetCheckedStyle also raises
        /// this event when it checks a button.
        /// </summary>
        private void UC_Panel_7B93_1_X570_Checked(object sender, RoutedEventArgs e)
        {
            switch ((sender as RadioButton).Name)
            {
                case "IOCover":
                    MainData.iCheckedCallBackIndex = 0;
                    CheckedCallback();
                    break;
                case "MysticLight":
                    MainData.iCheckedCallBackIndex = 1;
                    CheckedCallback();
                    break;                
                case "JRGB1":
                    MainData.iCheckedCallBackIndex = 2;
                    CheckedCallback();
                    break;
                case "JRAINBOW1":
                    MainData.iCheckedCallBackIndex = 3;
                    CheckedCallback();
                    break;
                case "JRAINBOW2":
                    MainData.iCheckedCallBackIndex = 4;
                    CheckedCallback();
                    break;
                // When SetCheckedStyle is called with index 7, it checks JCORSAIR. This handler
                // then sees 7, keeps it and fires no callback, so the index does not loop back to
                // 5.
                case "JCORSAIR":
                    // An index of 6 to 8 is kept and no callback fires. Otherwise JCORSAIR
                    // sets index 5 and notifies the callback.
                    if (MainData.iCheckedCallBackIndex <= 5 || MainData.iCheckedCallBackIndex > 8)
                    {
                        MainData.iCheckedCallBackIndex = 5;
                        CheckedCallback();
                    }
                    break;
                default:
                    MainData.iCheckedCallBackIndex = 5;
                    break;
            }
        }

        /// <summary>
        /// The index is written before the callback runs, so the callback can read it from
        /// MainData.iLeaveCallBackIndex.
        /// </summary>
        private void UC_Panel_7B93_1_X570_MouseLeave(object sender, MouseEventArgs e)
        {
            MainData.iLeaveCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            this.MouseLeaveCallback();
        }
        /// <summary>
        /// Same order as the leave handler: write the index first, then call the callback.
        /// </summary>
        private void UC_Panel_7B93_1_X570_MouseEnter(object sender, MouseEventArgs e)
        {
            MainData.iEnterCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            this.MouseEnterCallback();
        }
        /// <summary>
        /// Indexes above 8 are ignored, and 5 to 8 all fold onto rectangle 5. For example, index 7
        /// sets listRest[5] to 0.2 and index 2 sets Rect3 to 0.2.
        /// </summary>
        public void SetMouseEnterStyle()
        {
            if (MainData.iEnterCallBackIndex > 8)
            {
                return;
            }
            if (MainData.iEnterCallBackIndex >= 5)
            {
                listRest[5].Opacity = 0.2;
            }
            else
            {
                listRest[MainData.iEnterCallBackIndex].Opacity = 0.2;
            }
        }
        /// <summary>
        /// Restores the hovered rectangle: 0.1 if its radio button is checked, otherwise 0. Indexes
        /// 5 to 8 use the JCORSAIR pair, so index 6 with JCORSAIR checked gives listRest[5] an
        /// opacity of 0.1.
        /// </summary>
        public void SetMouseLeaveStyle()
        {
            if (MainData.iLeaveCallBackIndex > 8)
            {
                return;
            }
            if (MainData.iLeaveCallBackIndex >= 5)
            {
                if (listRadio[5].IsChecked.Value)
                {
                    listRest[5].Opacity = 0.1;
                }
                else
                {
                    listRest[5].Opacity = 0;
                }
            }
            else
            {
                if (listRadio[MainData.iLeaveCallBackIndex].IsChecked.Value)
                {
                    listRest[MainData.iLeaveCallBackIndex].Opacity = 0.1;
                }
                else
                {
                    listRest[MainData.iLeaveCallBackIndex].Opacity = 0;
                }
            }
        }
        /// <summary>
        /// An index above 8 clears every rectangle and unchecks every button. Otherwise the
        /// matching button is checked, with 5 to 8 folded onto button 5; that raises Checked only
        /// if the button was not already checked.
        /// </summary>
        public void SetCheckedStyle()
        {
            if (MainData.iCheckedCallBackIndex > 8)
            {
                ClearAllRect();
                return;
            }
            if (MainData.iCheckedCallBackIndex >= 5)
            {
                listRadio[5].IsChecked = true;
            }
            else
            {
                listRadio[MainData.iCheckedCallBackIndex].IsChecked = true;
            }

            // Every rectangle goes to 0, including the one for the checked button; a checked
            // rectangle gets 0.1 again only through SetMouseLeaveStyle.
            foreach (var item in listRest)
            {
                item.Opacity = 0;
            }
        }
        public Func<object> MouseEnterCallback
        {
            get
            {
                return mouse_enter_Callback;
            }
            set
            {
                mouse_enter_Callback = value;
            }
        }
        public Func<object> MouseLeaveCallback
        {
            get
            {
                return mouse_leave_Callback;
            }
            set
            {
                mouse_leave_Callback = value;
            }
        }
        public Func<object> CheckedCallback
        {
            get
            {
                return checked_Callback;
            }
            set
            {
                checked_Callback = value;
            }
        }
        /// <summary>
        /// Setting IsChecked to false raises Unchecked, not Checked, so this does not call the
        /// Checked handler or the checked callback.
        /// </summary>
        public void ClearAllRect()
        {
            foreach (var item in listRest)
            {
                item.Opacity = 0;
            }
            foreach (var item in listRadio)
            {
                item.IsChecked = false;
            }
        }
        /// <summary>
        /// In_Area 0 to 2 selects LED1 to LED3, and In_AllArea applies the effect to all three.
        /// In_ColorValue must hold at least three bytes: red, green and blue. Nothing happens until
        /// the downloaded image is cached.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            if (!File.Exists($"{SavePath}{SaveName}"))
            {
                return;
            }
            // Area 7 with style 14, which is "Animation_MusicPOP", is remapped to index 29,
            // "Animations_ColorRing".
            if (In_Area == 7 && In_StyleIndex == 14)
            {
                In_StyleIndex = 29;
            }
            // Areas above 2 are accepted only for index 29, so later code indexing
            // Array_Storyboard by In_Area only sees -1 or less, or 0 to 2, on every path that uses
            // In_Area.
            if (In_Area > 2 && In_StyleIndex != 29)
            {
                return;
            }

            // Black counts as off. RGB (0,0,0) gives alpha 0 and a fully transparent fill, while
            // (255,0,0) gives alpha 255.
            byte Opacity = 0xFF;
            if (In_ColorValue[0] == 0x00 && In_ColorValue[1] == 0x00 && In_ColorValue[2] == 0x00)
            {
                Opacity = 0x00;
            }

            // The Animation element is hidden first; only the whole-panel storyboard branch makes
            // it visible again.
            this.Animation.Visibility = Visibility.Hidden;
            // An IndexOf result of 0 means the name starts with "Animations". Names such as
            // "Animation_Music", without the s, take the Style branch below.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                Thread.Sleep(SleepTime);
                // Only Meteor, Stack, Energy and Marquee reach the switch and get the given color
                // on their three LEDs. Other names, such as RainbowFlashing, pass this test but
                // match no case and are not recolored.
                if (!ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow")
                    && !ItemStylesName[In_StyleIndex].Equals("Animations_Lighting")
                    && !ItemStylesName[In_StyleIndex].Equals("Animations_ColorRing")
                    && !ItemStylesName[In_StyleIndex].Equals("Animations_Planetary")
                    && !ItemStylesName[In_StyleIndex].Equals("Animations_DoubleMeteor")
                    && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Blink")
                    && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Clock")
                    && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorPulse")
                    && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorShift")
                    && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorWave")
                    && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_RainbowWave")
                    && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Visor"))
                {
                    switch (ItemStylesName[In_StyleIndex])
                    {
                        case "Animations_Meteor":
                            this.LED7.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.LED8.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.LED9.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_Stack":
                            this.LED10.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.LED11.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.LED12.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_Energy":
                            this.LED22.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.LED23.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.LED24.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_JCORSAIR_Marquee":
                            this.LED40.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.LED41.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.LED42.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;

                    }
                }
                // Lighting uses one storyboard per area, named "<name>_<area>", for example
                // "Animations_Lighting_1" for area 1.
                if (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting") ||
                    ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow"))
                {
                    // Tears down a previous whole-panel or music effect. The tags go to "Stop"
                    // before the LEDs are reset and back to "Start" afterwards.
                    if (Animations)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Stop();
                            }
                        }
                        LED1.Tag = "Stop";
                        LED2.Tag = "Stop";
                        LED3.Tag = "Stop";
                        LED1.Fill = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0x00, 0x00));
                        LED2.Fill = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0x00, 0x00));
                        LED3.Fill = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0x00, 0x00));
                        LED1.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                        LED2.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                        LED3.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                        LED1.Tag = "Start";
                        LED2.Tag = "Start";
                        LED3.Tag = "Start";
                        Animations = false;
                    }

                    // Replaces all three slots with "<name>_0" to "<name>_2". A resource that is
                    // not found leaves its slot null, and nothing starts there.
                    if (In_AllArea)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            Array_Storyboard[i] = this.TryFindResource(ItemStylesName[In_StyleIndex] + "_" + i) as Storyboard;
                            if (Array_Storyboard[i] != null)
                            {
                                this.Array_Storyboard[i].Begin();
                            }
                        }
                    }
                    else if (In_Area > -1)
                    {
                        // Marks only the chosen LED as stopped; its slot's previous storyboard is
                        // replaced without being stopped first.
                        switch (In_Area)
                        {
                            case 0:
                                LED1.Tag = "Stop";
                                break;
                            case 1:
                                LED2.Tag = "Stop";
                                break;
                            case 2:
                                LED3.Tag = "Stop";
                                break;

                        }
                        Array_Storyboard[In_Area] = this.TryFindResource(ItemStylesName[In_StyleIndex] + "_" + In_Area) as Storyboard;
                        if (Array_Storyboard[In_Area] != null)
                        {
                            this.Array_Storyboard[In_Area].Begin();
                        }
                    }

                }
                else
                {
                    // Any other "Animations" name uses a single storyboard named exactly after the
                    // style.
                    if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            Array_Storyboard[i] = this.TryFindResource("Animations_Rainbow" + "_" + i) as Storyboard;
                            if (Array_Storyboard[i] != null)
                            {
                                this.Array_Storyboard[i].Begin();
                            }
                        }
                    }
                    else
                    {
                        // The storyboards still in the slots are stopped before slot 0 is replaced.
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Stop();
                            }
                        }
                        // Set so that the next Lighting call or Style call resets LED1 to LED3
                        // before applying its own effect.
                        Animations = true;
                        this.Animation.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            this.Array_Storyboard[0].Begin();
                        }
                    }
                }

            }
            else
            {
                // Non-"Animations" names are looked up as a Style applied directly to LED1 to
                // LED3.
                StyleResource = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
                if (Animations)
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                        {
                            Array_Storyboard[i].Stop();
                        }
                    }
                    LED1.Tag = "Stop";
                    LED2.Tag = "Stop";
                    LED3.Tag = "Stop";
                    LED1.Fill = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0x00, 0x00));
                    LED2.Fill = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0x00, 0x00));
                    LED3.Fill = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0x00, 0x00));
                    LED1.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                    LED2.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                    LED3.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                    LED1.Tag = "Start";
                    LED2.Tag = "Start";
                    LED3.Tag = "Start";
                    Animations = false;
                }

                // Music styles always cover all three areas and set Animations, so the next call
                // resets the LEDs first.
                if (ItemStylesName[In_StyleIndex].Equals("Animation_Music") ||
                    ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP"))
                {
                    Animations = true;
                    In_AllArea = true;
                }
                // Stops every storyboard, colors all three LEDs and gives them the shared style.
                // If StyleResource is null, the tags stay "Stop".
                if (In_AllArea)
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                        {
                            Array_Storyboard[i].Stop();
                        }
                    }
                    LED1.Tag = "Stop";
                    LED2.Tag = "Stop";
                    LED3.Tag = "Stop";
                    Thread.Sleep(SleepTime);
                    LED1.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED2.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    LED3.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    if (StyleResource != null)
                    {
                        LED1.Style = StyleResource;
                        LED2.Style = StyleResource;
                        LED3.Style = StyleResource;
                        LED1.Tag = "Start";
                        LED2.Tag = "Start";
                        LED3.Tag = "Start";
                    }
                }
                else
                {
                    // An area of -1 or less changes nothing. Otherwise only that area's storyboard
                    // is stopped, and for example area 1 recolors and restyles LED2.
                    if (In_Area > -1)
                    {
                        if (Array_Storyboard[In_Area] != null)
                        {
                            Array_Storyboard[In_Area].Stop();
                        }
                        switch (In_Area)
                        {
                            case 0:
                                LED1.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    LED1.Tag = "Stop";
                                    // Sleeps between the "Stop" tag and the new style, then sets
                                    // the tag back to "Start".
                                    Thread.Sleep(SleepTime);
                                    LED1.Style = StyleResource;
                                    LED1.Tag = "Start";
                                }
                                break;
                            case 1:
                                LED2.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    LED2.Tag = "Stop";
                                    Thread.Sleep(SleepTime);
                                    LED2.Style = StyleResource;
                                    LED2.Tag = "Start";
                                }
                                break;
                            case 2:
                                LED3.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    LED3.Tag = "Stop";
                                    Thread.Sleep(SleepTime);
                                    LED3.Style = StyleResource;
                                    LED3.Tag = "Start";
                                }
                                break;
                        }
                    }
                }
            }


        }

    }
}
