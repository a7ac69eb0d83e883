/*
 * Shows a motherboard picture for the given device, overlaid with paths that mimic the chosen
 * lighting effect, plus five radio buttons that each have a hover rectangle. The constructor looks
 * up the image name in a DataCenter table. If the file is not cached it downloads it on a
 * background task, then loads it on the UI thread, or falls back to an embedded picture and hides
 * the overlay layers. Radio events write the chosen index into shared MainData fields and call
 * externally supplied callbacks; the Set*Style methods later read those same fields back.
 * SetStyleEffect turns a style index into a named storyboard or Style resource and colors
 * Path1–Path3 per area, tracking running storyboards in a three-slot array.
 */
using CS_CommonAPI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Windows.System.UserProfile;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_7C37_1_X570.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7C37_1_X570 : UserControl
    {
        /// <summary>
        /// True while a whole-picture storyboard or a Music style has taken over Path1–Path3. The
        /// next SetStyleEffect call sees it, stops every storyboard, and resets the three paths to
        /// a red fill with the Animation_NoAnimation style before applying the new effect.
        /// </summary>
        private bool Animations = false;
        /// <summary>
        /// Style resource looked up by the latest non-storyboard SetStyleEffect call; null when no
        /// resource of that name exists, in which case path styles are left untouched.
        /// </summary>
        private Style StyleResource = null;

        /// <summary>
        /// Used when no device image could be loaded: the overlay layers are hidden but LayoutRoot
        /// is made visible so the fallback picture still shows.
        /// </summary>
        private void HiddenAnimation()
        {
            All.Visibility = System.Windows.Visibility.Hidden;
            Animation.Visibility = System.Windows.Visibility.Hidden;
            Radio.Visibility = System.Windows.Visibility.Hidden;

            LayoutRoot.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Counterpart of HiddenAnimation, run once the device image has loaded; both end with
        /// LayoutRoot visible, undoing the Hidden set in the constructor.
        /// </summary>
        private void ShowAnimation()
        {
            All.Visibility = System.Windows.Visibility.Visible;
            Animation.Visibility = System.Windows.Visibility.Visible;
            Radio.Visibility = System.Windows.Visibility.Visible;

            LayoutRoot.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// One slot per area 0–2; per-area effects store the storyboard for area n in slot n, while
        /// whole-picture effects reuse slot 0.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[3];
        /// <summary>
        /// Hover/selection highlight rectangles; position n pairs with listRadio[n] and with the
        /// Tag value n given to that radio button.
        /// </summary>
        private List<Rectangle> listRest = new List<Rectangle>();
        private List<RadioButton> listRadio = new List<RadioButton>();
        /// <summary>
        /// Milliseconds the calling thread pauses between stopping and restarting an effect;
        /// SetStyleEffect touches UI elements, so this pause blocks that thread.
        /// </summary>
        private int SleepTime = 10;

        /// <summary>
        /// Indexed directly by SetStyleEffect's In_StyleIndex, so the index must be 0–29 or the
        /// lookup throws. Names starting with "Animations" take the storyboard route; the others,
        /// starting with "Animation_", take the Style route. Several indexes share one name, e.g.
        /// 11, 12 and 14 all give "Animation_MusicPOP", and 1 and 29 both give
        /// "Animations_ColorRing".
        /// </summary>
        private string[] ItemStylesName = { "Animation_Off", //0
                                    "Animations_ColorRing", //1
                                    "Animations_Meteor", //2
                                    "Animations_Stack", //3
                                    "Animation_Breathing", //4
                                    "Animation_Flashing", //5
                                    "Animation_Doubleflashing", //6
                                    "Animation_NoAnimation", //7
                                    "Animations_Lighting", //8
                                    "Animation_CPUTemp", //9
                                    "Animation_Random", //10
                                    "Animation_MusicPOP", //11
                                    "Animation_MusicPOP", //12
                                    "Animation_Music", //13
                                    "Animation_MusicPOP", //14
                                    "Animation_Music", //15
                                    "Animations_Planetary", //16
                                    "Animations_DoubleMeteor", //17
                                    "Animations_Energy", //18
                                    "Animations_JCORSAIR_Blink", //19
                                    "Animations_JCORSAIR_Clock", //20
                                    "Animations_JCORSAIR_ColorPulse", //21
                                    "Animations_JCORSAIR_ColorShift", //22
                                    "Animations_JCORSAIR_ColorWave", //23
                                    "Animations_JCORSAIR_Marquee", //24
                                    "Animations_JCORSAIR_RainbowWave", //25
                                    "Animations_JCORSAIR_Visor", //26
                                    "Animations_RainbowFlashing", //27
                                    "Animations_RainbowDoubleflashing", //28
                                    "Animations_ColorRing" //29
        };

        /// <summary>
        /// Filled in by the background task in the constructor; SetStyleEffect checks SavePath +
        /// SaveName to decide whether effects are applied at all.
        /// </summary>
        private string DownloadUrl = string.Empty;
        private string SavePath = string.Empty;
        private string SaveName = string.Empty;

        /// <summary>
        /// Device is matched against the first comma field of each
        /// DataCenter.List_Device_Image_Define entry to find which picture this panel shows.
        /// </summary>
        public UC_Panel_7C37_1_X570(string Device)
        {
            this.InitializeComponent();

            // Kept hidden until the image is resolved, so the panel never shows an empty
            // background; every image path below ends in ShowAnimation or HiddenAnimation, which
            // make it visible.
            LayoutRoot.Visibility = System.Windows.Visibility.Hidden;

            string imageName = string.Empty;

            // Entries are read as "device,filter,image". The first entry whose device matches and
            // whose filter is empty or contained in PlatformInfo.MKT wins, e.g. "X,,a.png" matches
            // device X on any platform. A matching entry needs at least three fields or the
            // indexing throws.
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                string[] tempData = DataCenter.List_Device_Image_Define[i].Split(',');

                if (tempData[0].Equals(Device))
                {
                    // An empty second field acts as a wildcard; otherwise the field must appear
                    // somewhere in the MKT string, since Contains is a substring test.
                    if (tempData[1] == "" || DataCenter.PlatformInfo.MKT.Contains(tempData[1]))
                    {
                        imageName = tempData[2];
                        break;
                    }
                }
            }

            // Download and file checks run off the UI thread; every UI change is marshalled back
            // through the Dispatcher.
            if (imageName != string.Empty)
            {
                Task.Factory.StartNew(() =>
                {
                    // This reads a UI element's property through the Dispatcher. Only a loading
                    // overlay that this panel turned on itself is later
                    // turned off by it, so an overlay started by another panel is left running.
                    bool loadingisRun = (bool)Application.Current.Dispatcher.Invoke(new Func<bool>(() =>
                        MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible)));

                    // Shows the main window's loading overlay and starts its storyboard while the
                    // image is fetched.
                    if (loadingisRun == false)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }), null);
                    }

                    // The download base is chosen when either LCID equals 2052 or the home region
                    // is "CN"; otherwise the other base is used. The image name is appended as is.
                    if (DataCenter.PlatformInfo.OS_LCID == 2052 || DataCenter.PlatformInfo.DisplayLCID == 2052 ||
                        GlobalizationPreferences.HomeGeographicRegion == "CN")
                    {
                        DownloadUrl = " https://liveupdate.vendor-cn.example/autobios/product_pic/MB/" + imageName;
                    }
                    else
                    {
                        DownloadUrl = " https://liveupdate.vendor.example/autobios/product_pic/MB/" + imageName;
                    }

                    // Images are cached under ProgramData, so a picture downloaded once is reused
                    // by later panels and runs without another request.
                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"Vendor Center\Mystic Light\images\MiddleZone\Style_Button_MB\";
                    SaveName = imageName;

                    // Download is attempted only when no cached copy exists; up to three tries,
                    // 100 ms apart after each failure.
                    if (File.Exists(SavePath + SaveName) == false)
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            // After a reported success, the file is polled up to three times at
                            // 100 ms intervals before moving on. The outer loop ends either way,
                            // so a file that never appears falls through to the fallback picture
                            // below.
                            if (C_Web.Download(DownloadUrl, SavePath, SaveName))
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);
                                for (int j = 0; j < 3; j++)
                                {
                                    if (File.Exists(SavePath + SaveName))
                                    {
                                        break;
                                    }

                                    Thread.Sleep(100);
                                    MainData.LogMessage.WriteErrLog("wait image create: " + (j + 1));
                                }

                                break;
                            }
                            else
                            {
                                // Each failed try is logged and followed by a short pause before
                                // the next attempt; after the third failure the loop simply ends.
                                MainData.LogMessage.WriteErrLog("Download Image Fail: " + SavePath + SaveName);
                                Thread.Sleep(100);
                            }
                        }
                    }

                    // Back on the UI thread: load the cached file if present, otherwise show the
                    // embedded fallback. Then hide the loading overlay if this task started it.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage b = new BitmapImage();
                                b.BeginInit();
                                // OnLoad reads the whole image into memory at EndInit, so the
                                // shown picture no longer depends on the file afterwards.
                                b.CacheOption = BitmapCacheOption.OnLoad;
                                b.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
                                b.EndInit();
                                bg.Source = b;
                                ShowAnimation();
                            }
                            catch (Exception e)
                            {
                                // A file that exists but fails to decode is deleted, so the next
                                // panel downloads it again and the check just below shows the
                                // fallback in this same pass.
                                MainData.LogMessage.WriteErrLog("Update Middle Image ex: " + e.Message);
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // Deliberately a separate check rather than an else: it also catches the
                        // file deleted by the catch block above.
                        if (!File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage b = new BitmapImage();
                                b.BeginInit();
                                b.CacheOption = BitmapCacheOption.OnLoad;
                                b.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                b.EndInit();
                                bg.Source = b;
                                HiddenAnimation();
                            }
                            catch
                            {
                            }
                        }

                        // loadingisRun was captured before this task showed the overlay, so false
                        // here means this panel turned it on and must turn it off.
                        if (loadingisRun == false)
                        {
                            MainData.main_window.story.Stop();
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Collapsed;
                        }
                    }), null);
                });
            }
            else
            {
                // No table entry matched this device, so the embedded fallback is shown at once
                // and no download or cache path is set.
                try
                {
                    BitmapImage b = new BitmapImage();
                    b.BeginInit();
                    b.CacheOption = BitmapCacheOption.OnLoad;
                    b.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    b.EndInit();
                    bg.Source = b;
                    HiddenAnimation();
                }
                catch
                {
                }
            }

            // Rectangles and radio buttons are added in the same order, so index n in one list
            // always refers to the partner of index n in the other.
            listRest.Add(Rect1);
            listRest.Add(Rect2);
            listRest.Add(Rect3);
            listRest.Add(Rect4);
            listRest.Add(Rect5);

            listRadio.Add(MysticLight);
            listRadio.Add(JRGB1);
            listRadio.Add(JRGB2);
            listRadio.Add(JRAINBOW1);
            listRadio.Add(JRAINBOW2);

            // The Tag holds the list index as a string; the mouse handlers parse it back with
            // Convert.ToInt32 to pick the matching rectangle.
            for (int i = 0; i < listRadio.Count; i++)
            {
                listRadio[i].Tag = i.ToString();

                listRadio[i].MouseEnter += UC_Panel_7C37_1_X570_MouseEnter;
                listRadio[i].MouseLeave += UC_Panel_7C37_1_X570_MouseLeave;
                listRadio[i].Checked += UC_Panel_7C37_1_X570_Checked;
            }
        }

        /// <summary>
        /// Maps the button's Name to its list index 0–4, in the same order as the Tags set in the
        /// constructor. A name not listed leaves the shared index unchanged and no callback runs.
        /// CheckedCallback must be assigned before any button is checked, or invoking it throws
        /// NullReferenceException.
        /// </summary>
        private void UC_Panel_7C37_1_X570_Checked(object sender, RoutedEventArgs e)
        {
            switch ((sender as RadioButton).Name)
            {
                case "MysticLight":
                    MainData.iCheckedCallBackIndex = 0;
                    CheckedCallback();
                    break;
                case "JRGB1":
                    MainData.iCheckedCallBackIndex = 1;
                    CheckedCallback();
                    break;
                case "JRGB2":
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
            }
        }

        /// <summary>
        /// Stores the index in MainData.iLeaveCallBackIndex before calling the callback, so
        /// SetMouseLeaveStyle can read which rectangle to dim. The same ordering holds for the
        /// enter handler below.
        /// </summary>
        private void UC_Panel_7C37_1_X570_MouseLeave(object sender, MouseEventArgs e)
        {
            MainData.iLeaveCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);

            MouseLeaveCallback();
        }

        private void UC_Panel_7C37_1_X570_MouseEnter(object sender, MouseEventArgs e)
        {
            MainData.iEnterCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);

            MouseEnterCallback();
        }

        /// <summary>
        /// Reads the index saved by the enter handler; a value outside 0–4 would throw on the list
        /// access.
        /// </summary>
        public void SetMouseEnterStyle()
        {
            listRest[MainData.iEnterCallBackIndex].Opacity = 0.2;
        }

        /// <summary>
        /// A checked button keeps a faint 0.1 highlight after the mouse leaves, an unchecked one
        /// goes fully transparent; hovering shows 0.2.
        /// </summary>
        public void SetMouseLeaveStyle()
        {
            if (listRadio[MainData.iLeaveCallBackIndex].IsChecked == true)
            {
                listRest[MainData.iLeaveCallBackIndex].Opacity = 0.1;
            }
            else
            {
                listRest[MainData.iLeaveCallBackIndex].Opacity = 0;
            }
        }

        /// <summary>
        /// Checks the button at the saved index, then clears every hover rectangle to opacity 0.
        /// </summary>
        public void SetCheckedStyle()
        {
            // If the button was not already checked, WPF raises Checked here, which runs the
            // handler above and invokes CheckedCallback again.
            listRadio[MainData.iCheckedCallBackIndex].IsChecked = true;

            foreach (var item in listRest)
            {
                item.Opacity = 0;
            }
        }

        /// <summary>
        /// Supplied by the owner of this panel; the mouse and Checked handlers invoke them without
        /// a null check, so they must be set first.
        /// </summary>
        public Func<object> MouseEnterCallback { get; set; }
        public Func<object> MouseLeaveCallback { get; set; }
        public Func<object> CheckedCallback { get; set; }

        /// <summary>
        /// Resets every highlight and unchecks all five buttons, leaving no selection.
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
        /// In_Area selects 0–2 (area 0 drives Path2, 1 drives Path1, 2 drives Path3); In_AllArea
        /// applies to all three. In_ColorValue must hold at least three bytes, read as R, G, B.
        /// In_StyleIndex indexes ItemStylesName.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // Effects are applied only once the downloaded device picture exists; a panel showing
            // the fallback picture ignores every call.
            if (File.Exists(SavePath + SaveName) == false)
            {
                return;
            }
            // Negative areas pass this check; the per-area branches below test In_Area > -1 and
            // then do nothing for them.
            if (In_Area > 2)  //只分3區 若Device資料錯誤，會設定失敗 
            {
                return;
            }

            // Black means off: (0,0,0) yields alpha 0 so the path becomes transparent, while
            // (255,0,0) keeps alpha 255 and shows solid red.
            byte fillAlpha = 255;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0) fillAlpha = 0;

            // Hidden at the start of every call; only the whole-picture storyboard branch below
            // shows it again.
            Animation.Visibility = System.Windows.Visibility.Hidden;

            // A name must start with "Animations", so index 2 "Animations_Meteor" takes this
            // storyboard route, while index 4 "Animation_Breathing" and index 0 "Animation_Off" go
            // to the Style route further down.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                Thread.Sleep(SleepTime);


                if (!ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow") &&
                    !ItemStylesName[In_StyleIndex].Equals("Animations_Lighting") &&
                    !ItemStylesName[In_StyleIndex].Equals("Animations_ColorRing") &&
                    !ItemStylesName[In_StyleIndex].Equals("Animations_Planetary") &&
                    !ItemStylesName[In_StyleIndex].Equals("Animations_DoubleMeteor") &&
                    !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Blink") &&
                    !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Clock") &&
                    !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorPulse") &&
                    !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorShift") &&
                    !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorWave") &&
                    !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_RainbowWave") &&
                    !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Visor"))
                {
                    // These effects color their own trio of paths with the requested color before
                    // their storyboard starts; other storyboard effects keep the colors defined in
                    // their resources.
                    switch (ItemStylesName[In_StyleIndex])
                    {
                        case "Animations_Meteor":
                            Path7.Fill = new SolidColorBrush(Color.FromArgb(fillAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Path8.Fill = new SolidColorBrush(Color.FromArgb(fillAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Path9.Fill = new SolidColorBrush(Color.FromArgb(fillAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_Stack":
                            Path46.Fill = new SolidColorBrush(Color.FromArgb(fillAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Path47.Fill = new SolidColorBrush(Color.FromArgb(fillAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Path48.Fill = new SolidColorBrush(Color.FromArgb(fillAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_Energy":
                            Energy1_1.Fill = new SolidColorBrush(Color.FromArgb(fillAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Energy1_2.Fill = new SolidColorBrush(Color.FromArgb(fillAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Energy1_3.Fill = new SolidColorBrush(Color.FromArgb(fillAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_JCORSAIR_Marquee":
                            Path31.Fill = new SolidColorBrush(Color.FromArgb(fillAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Path32.Fill = new SolidColorBrush(Color.FromArgb(fillAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Path33.Fill = new SolidColorBrush(Color.FromArgb(fillAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                    }
                }

                // Per-area storyboards are named "<style>_<area>", e.g. "Animations_Lighting_0" to
                // "Animations_Lighting_2"; a missing resource leaves null in the slot and nothing
                // starts.
                if (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting") || ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow"))
                {
                    // Tears down a previous whole-picture effect first: Tag goes to Stop, fill
                    // goes to red, style goes to NoAnimation, then Tag goes back to Start.
                    if (Animations)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            if (Array_Storyboard[i] != null)
                                Array_Storyboard[i].Stop();
                        }

                        Path1.Tag = "Stop";
                        Path2.Tag = "Stop";
                        Path3.Tag = "Stop";

                        Path1.Fill = new SolidColorBrush(Color.FromArgb(255, 0xff, 0, 0));
                        Path2.Fill = new SolidColorBrush(Color.FromArgb(255, 0xff, 0, 0));
                        Path3.Fill = new SolidColorBrush(Color.FromArgb(255, 0xff, 0, 0));

                        Path1.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                        Path2.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                        Path3.Style = this.TryFindResource("Animation_NoAnimation") as Style;

                        Path1.Tag = "Start";
                        Path2.Tag = "Start";
                        Path3.Tag = "Start";

                        Animations = false;
                    }

                    // All-area replaces all three slots with freshly looked-up storyboards and
                    // starts each one found.
                    if (In_AllArea)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            Array_Storyboard[i] = this.TryFindResource(ItemStylesName[In_StyleIndex] + "_" + i) as Storyboard;

                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Begin();
                            }
                        }
                    }
                    else if (In_Area > -1)
                    {
                        // Sets the Tag of the path for that area to Stop (area 0 → Path2, 1 →
                        // Path1, 2 → Path3) before the area's storyboard is replaced.
                        switch (In_Area)
                        {
                            case 0:
                                Path2.Tag = "Stop";
                                break;
                            case 1:
                                Path1.Tag = "Stop";
                                break;
                            case 2:
                                Path3.Tag = "Stop";
                                break;
                        }

                        // In_Area is 0 to 2 here; a negative area skips this branch.
                        Array_Storyboard[In_Area] = this.TryFindResource(ItemStylesName[In_StyleIndex] + "_" + In_Area) as Storyboard;

                        if (Array_Storyboard[In_Area] != null)
                        {
                            Array_Storyboard[In_Area].Begin();
                        }
                    }
                }
                else if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        Array_Storyboard[i] = this.TryFindResource("Animations_Rainbow_" + i) as Storyboard;

                        if (Array_Storyboard[i] != null)
                        {
                            Array_Storyboard[i].Begin();
                        }
                    }
                }
                else
                {
                    // This marks that a whole-picture storyboard now owns the display. The next
                    // call must stop it and reset the paths before applying anything else. The
                    // storyboards still in the slots are stopped before slot 0 is replaced.
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                        {
                            Array_Storyboard[i].Stop();
                        }
                    }
                    Animations = true;

                    Animation.Visibility = System.Windows.Visibility.Visible;

                    // The whole-picture storyboard is looked up by the bare style name, e.g. index
                    // 1 gives resource "Animations_ColorRing", and is started from slot 0.
                    Array_Storyboard[0] = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;

                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                }
            }
            else
            {
                // Looked up before the teardown below, so the new style is ready to apply once the
                // paths are reset.
                StyleResource = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Style;

                // Same reset as in the storyboard route, so switching from a whole-picture effect
                // back to a style starts from red NoAnimation paths.
                if (Animations)
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                            Array_Storyboard[i].Stop();
                    }

                    Path1.Tag = "Stop";
                    Path2.Tag = "Stop";
                    Path3.Tag = "Stop";

                    Path1.Fill = new SolidColorBrush(Color.FromArgb(255, 0xff, 0, 0));
                    Path2.Fill = new SolidColorBrush(Color.FromArgb(255, 0xff, 0, 0));
                    Path3.Fill = new SolidColorBrush(Color.FromArgb(255, 0xff, 0, 0));

                    Path1.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                    Path2.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                    Path3.Style = this.TryFindResource("Animation_NoAnimation") as Style;

                    Path1.Tag = "Start";
                    Path2.Tag = "Start";
                    Path3.Tag = "Start";

                    Animations = false;
                }

                // Setting Animations here makes the next call reset all three paths, since these
                // styles were applied to every area at once.
                if (ItemStylesName[In_StyleIndex].Equals("Animation_Music") || ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP"))
                {
                    //因為OD無法區分全部或個別，所以這2個統一設為全部
                    Animations = true;
                    In_AllArea = true;
                }

                // All-area: stops every slot's storyboard, colors Path1–Path3 alike, then applies
                // the new style. If no style resource was found, the Tags stay at Stop and each
                // path keeps its previous style.
                if (In_AllArea)
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                            Array_Storyboard[i].Stop();
                    }

                    Path1.Tag = "Stop";
                    Path2.Tag = "Stop";
                    Path3.Tag = "Stop";

                    // Pauses between setting the Tags to Stop and applying the new fill and style,
                    // so the Stop state is in place before the change.
                    Thread.Sleep(SleepTime);

                    Path1.Fill = new SolidColorBrush(Color.FromArgb(fillAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path2.Fill = new SolidColorBrush(Color.FromArgb(fillAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path3.Fill = new SolidColorBrush(Color.FromArgb(fillAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                    if (StyleResource != null)
                    {
                        Path1.Style = StyleResource;
                        Path2.Style = StyleResource;
                        Path3.Style = StyleResource;

                        Path1.Tag = "Start";
                        Path2.Tag = "Start";
                        Path3.Tag = "Start";
                    }


                }
                else
                {
                    // Per-area: only the storyboard in this area's slot is stopped, and only that
                    // area's path is recolored and restyled; the other two areas keep running.
                    if (In_Area > -1)
                    {
                        if (Array_Storyboard[In_Area] != null)
                        {
                            Array_Storyboard[In_Area].Stop();
                        }

                        // Area numbers do not follow path numbers: area 0 drives Path2, area 1
                        // drives Path1 and area 2 drives Path3, matching the storyboard branch
                        // above.
                        switch (In_Area)
                        {
                            case 0:
                                Path2.Fill = new SolidColorBrush(Color.FromArgb(fillAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                                if (StyleResource != null)
                                {
                                    Path2.Tag = "Stop";
                                    Thread.Sleep(SleepTime);
                                    Path2.Style = StyleResource;
                                    Path2.Tag = "Start";
                                }
                                break;
                            case 1:
                                Path1.Fill = new SolidColorBrush(Color.FromArgb(fillAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                                if (StyleResource != null)
                                {
                                    Path1.Tag = "Stop";
                                    Thread.Sleep(SleepTime);
                                    Path1.Style = StyleResource;
                                    Path1.Tag = "Start";
                                }
                                break;
                            case 2:
                                Path3.Fill = new SolidColorBrush(Color.FromArgb(fillAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                                if (StyleResource != null)
                                {
                                    Path3.Tag = "Stop";
                                    Thread.Sleep(SleepTime);
                                    Path3.Style = StyleResource;
                                    Path3.Tag = "Start";
                                }
                                break;

                        }
                    }
                }

            }
        }
    }
}
