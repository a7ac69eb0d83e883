/*
 * Shows a motherboard picture with clickable lighting zones and previews the chosen lighting
 * effect on it. The constructor picks an image name for the device from DataCenter and downloads
 * the image in a background task if it is not already cached. It then returns to the UI thread to
 * show that image with the zone overlays, or to show an embedded picture with the overlays hidden.
 * Six radio buttons and six highlight rectangles sit in parallel lists; their mouse and check
 * events write a zone index into MainData and call a host-supplied callback, and the Set...Style
 * methods read that same index back to update the highlights. SetStyleEffect maps a style index
 * into ItemStylesName and either starts storyboards or swaps styles and fills on three preview
 * shapes, with Array_Storyboard and the Animations flag carrying state between calls.
 */
namespace UC_Mystic_Light.Animation_MB
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Imaging;
    using System.Windows.Shapes;
    using System.Threading;
    using CS_CommonAPI;
    using DataCenter = UC_Mystic_Light.DataCenter;
    using System.Threading.Tasks;

    public partial class UC_Panel_7C90_1_B550 : UserControl
    {
        /// <summary>
        /// Set to true when a storyboard effect other than Lighting or a music style is started;
        /// the next Lighting or style change sees it and first resets the three shapes to the red
        /// no-animation style.
        /// </summary>
        bool Animations = false;

        Style StyleResource;
        /// <summary>
        /// Style index to resource key, 30 entries (indices 0 to 29). Keys starting with
        /// "Animations" take the storyboard path in SetStyleEffect, and the singular "Animation_"
        /// keys are looked up as Style resources. Some keys repeat: 11, 12 and 14 are MusicPOP, 13
        /// and 15 are Music, and 29 is a second Rainbow entry after index 1.
        /// </summary>
        string[] ItemStylesName = { "Animation_Off",
                                  "Animations_Rainbow",
                                  "Animations_Meteor",
                                  "Animations_Stack",
                                  "Animation_Breathing",
                                  "Animation_Flashing",
                                  "Animation_Doubleflashing",
                                  "Animation_NoAnimation" ,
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
                                  "Animations_Rainbow"};
        /// <summary>
        /// One slot per preview area 0 to 2 (IO, PCH and JRGB shapes); slot 0 also holds the single
        /// storyboard of a whole-board effect. Every storyboard stored here is stopped before a new
        /// effect replaces it.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[3];
        /// <summary>
        /// Highlight rectangles; index i here and index i in listRadio refer to the same zone.
        /// </summary>
        List<Rectangle> listRest = new List<Rectangle>();
        List<RadioButton> listRadio = new List<RadioButton>();

        /// <summary>
        /// Milliseconds the calling thread pauses between stopping an effect and applying the next
        /// one.
        /// </summary>
        int SleepTime = 10;

        /// <summary>
        /// Supplied by the host and invoked by the event handlers once they have written the zone
        /// index into MainData.
        /// </summary>
        Func<object> mouse_enter_Callback;
        Func<object> mouse_leave_Callback;
        Func<object> checked_Callback;

        /// <summary>
        /// Filled in by the background task; SetStyleEffect checks that SavePath + SaveName exists
        /// before doing anything.
        /// </summary>
        string DownloadUrl = string.Empty;
        string SavePath = string.Empty;
        string SaveName = string.Empty;

        // Constructor
        public UC_Panel_7C90_1_B550(string Device)
        {
            this.InitializeComponent();
            // Kept hidden until ShowAnimation or HiddenAnimation has run, so the panel never
            // appears before its picture is chosen.
            LayoutRoot.Visibility = Visibility.Hidden;
            string imageName = string.Empty;

            // Each entry is split as "device,filter,image" and must have at least three fields.
            // The first entry whose device equals Device and whose filter is either empty or
            // contained in MKT wins; for example "X,,a.png" matches device X on any market.
            for (int j = 0; j < DataCenter.List_Device_Image_Define.Count; j++)
            {
                string[] temp = (DataCenter.List_Device_Image_Define[j]).Split(',');
                if (temp[0].Equals(Device)) {
                    if ((""==temp[1]) || ((DataCenter.PlatformInfo.MKT).Contains(temp[1])))
                    {
                        imageName = temp[2];
                        break;                   
                    }
                }
            }
         
            if (imageName != String.Empty)
            {
              

                // The lookup, download and retries run off the UI thread, so the constructor
                // returns right away.
                Task.Factory.StartNew(() => {
                    // Invoke reads the loading canvas synchronously. loadingisRun records whether
                    // it was already visible, so the final step stops only a loading animation
                    // that this task started itself.
                    bool loadingisRun = (bool)Application.Current.Dispatcher.Invoke(new Func<bool>(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible)));
                    if (!loadingisRun)
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }),null);
                    }
                    // The download host depends on whether either language id is 2052 or the home
                    // region is "CN"; the path after the host is the same for both.
                    if ((2052 == DataCenter.PlatformInfo.OS_LCID) || (2052 == DataCenter.PlatformInfo.DisplayLCID) || (Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion == "CN"))
                    {
                        this.DownloadUrl = " https://liveupdate.pelravel.cn/autobios/pelravel_product_pic/MB/" + imageName;
                    }
                    else
                    {
                        this.DownloadUrl = " https://liveupdate.pelravel.com/autobios/pelravel_product_pic/MB/" + imageName;
                    }
                    this.SavePath = DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\Mystic Light\\images\\MiddleZone\\Style_Button_MB\\";
                    this.SaveName = imageName;
                    // A cached file is reused and no download is attempted.
                    if (!File.Exists(this.SavePath + this.SaveName))
                    {
                        // Up to three download attempts, 100 ms apart. After a success, the file
                        // is polled up to three times at 100 ms before the loop ends.
                        for (int i = 0; i < 3; i++)
                        {
                            if (C_Web.Download(this.DownloadUrl, this.SavePath, this.SaveName))
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Success: " + this.SavePath + this.SaveName);
                                for (int j = 0; j < 3; j++)
                                {
                                    if (File.Exists(this.SavePath + this.SaveName)) { break; }
                                    Thread.Sleep(100);
                                    MainData.LogMessage.WriteErrLog("wait image create: " + (j + 1));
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

                        // Everything that touches UI elements is queued back onto the dispatcher.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                               if (File.Exists(this.SavePath + this.SaveName))
                               {
                                   try
                                   {
                                       // With OnLoad the whole file is read at EndInit, so the
                                       // file is not needed once the bitmap exists.
                                       BitmapImage MBBitmapImage = new BitmapImage();
                                       MBBitmapImage.BeginInit();
                                       MBBitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                                       MBBitmapImage.UriSource = new Uri(System.IO.Path.Combine(SavePath, SaveName));
                                       MBBitmapImage.EndInit();
                                       this.bg.Source = MBBitmapImage;
                                       this.ShowAnimation();
                                   }
                                   catch (Exception e)
                                   {
                                       MainData.LogMessage.WriteErrLog("Update Middle Image ex: " + e.Message);
                                       // An image that fails to decode is deleted. The check below
                                       // then finds it missing and falls back to the embedded
                                       // picture, and the next construction downloads it again.
                                       try { File.Delete(this.SavePath + this.SaveName); } catch { }
                                   }
                               }
                               // Covers both a failed download and a file deleted just above; the
                               // embedded picture is shown with the zone overlays hidden.
                               if (!File.Exists(this.SavePath + this.SaveName))
                               {
                                   try
                                   {
                                       BitmapImage MBBitmapImage = new BitmapImage();
                                       MBBitmapImage.BeginInit();
                                       MBBitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                                       MBBitmapImage.UriSource = new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                       MBBitmapImage.EndInit();
                                       this.bg.Source = MBBitmapImage;
                                       this.HiddenAnimation();
                                   }
                                   catch { }
                               }
                               // Hides the loading canvas only if this task was the one that
                               // showed it.
                               if (!loadingisRun)
                               {
                                   MainData.main_window.story.Stop();
                                   MainData.main_window.Canvas_Loading.Visibility = Visibility.Collapsed;
                               }
                           }), null);
                    }//End task
                );
            }
            else
            {
                // No image name matched the device, so the embedded picture is used at once,
                // without a background task.
                try
                {
                    BitmapImage MBBitmapImage = new BitmapImage();
                    MBBitmapImage.BeginInit();
                    MBBitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                    MBBitmapImage.UriSource = new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    MBBitmapImage.EndInit();
                    this.bg.Source = MBBitmapImage;
                    this.HiddenAnimation();
                }
                catch { }
            }
            // The order of Rect1..Rect6 must match IOCover..JCORSAIR, because both lists are
            // indexed by the same zone number.
            listRest.Add(Rect1);
            listRest.Add(Rect2);
            listRest.Add(Rect3);
            listRest.Add(Rect4);
            listRest.Add(Rect5);
            listRest.Add(Rect6);

            listRadio.Add(IOCover);
            listRadio.Add(PCH);
            listRadio.Add(JRGB1);
            listRadio.Add(JRAINBOW1);
            listRadio.Add(JRAINBOW2);
            listRadio.Add(JCORSAIR);

            for (int i = 0; i < listRadio.Count; i++)
            {
                // The index is stored as a string and read back with Convert.ToInt32 in the mouse
                // handlers.
                listRadio[i].Tag = i.ToString();
                listRadio[i].MouseEnter += new MouseEventHandler(UC_Panel_7C90_1_B550_MouseEnter);
                listRadio[i].MouseLeave += new MouseEventHandler(UC_Panel_7C90_1_B550_MouseLeave);
                listRadio[i].Checked += new RoutedEventHandler(UC_Panel_7C90_1_B550_Checked);
            }


        }

        /// <summary>
        /// Used with the fallback picture: hides the zone overlays and radio buttons but still
        /// makes LayoutRoot visible.
        /// </summary>
        private void HiddenAnimation()
        {
            IO_bg.Visibility = Visibility.Hidden;
            BasicStyle_IO.Visibility = Visibility.Hidden;
            Animation1.Visibility = Visibility.Hidden;
            BasicStyle_PCH.Visibility = Visibility.Hidden;
            Animation2.Visibility = Visibility.Hidden;
            BasicStyle_JRGB.Visibility = Visibility.Hidden;
            Radio.Visibility = Visibility.Hidden;
            LayoutRoot.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Used once the downloaded board image is loaded: shows the zone overlays and radio
        /// buttons together with LayoutRoot.
        /// </summary>
        private void ShowAnimation()
        {
            IO_bg.Visibility = Visibility.Visible;
            BasicStyle_IO.Visibility = Visibility.Visible;
            Animation1.Visibility = Visibility.Visible;
            BasicStyle_PCH.Visibility = Visibility.Visible;
            Animation2.Visibility = Visibility.Visible;
            BasicStyle_JRGB.Visibility = Visibility.Visible;
            Radio.Visibility = Visibility.Visible;
            LayoutRoot.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Maps the radio button's name to a fixed zone index 0 to 5, stores it in MainData, then
        /// fires the host callback, which reads that index back through SetCheckedStyle.
        /// </summary>
        private void UC_Panel_7C90_1_B550_Checked(object sender, RoutedEventArgs e)
        {
            string senderName = (sender as RadioButton).Name;
            switch (senderName)
            {
                case "IOCover":
                    MainData.iCheckedCallBackIndex = 0;
                    CheckedCallback();
                    break;
                case "PCH":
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
                case "JCORSAIR":
                    // JCORSAIR leaves an index of 6 to 8 in place and then fires no callback.
                    if (MainData.iCheckedCallBackIndex > 5 && MainData.iCheckedCallBackIndex <= 8)
                    {
                        break;
                    }
                    MainData.iCheckedCallBackIndex = 5;
                    CheckedCallback();
                    break;
                // A sender with any other name sets index 5 but fires no callback.
                default:
                    MainData.iCheckedCallBackIndex = 5;
                    break;
            }
        }
        /// <summary>
        /// Tag holds the zone index 0 to 5 set in the constructor.
        /// </summary>
        private void UC_Panel_7C90_1_B550_MouseLeave(object sender, MouseEventArgs e)
        {
            MainData.iLeaveCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            MouseLeaveCallback();
        }

        /// <summary>
        /// Same Tag-to-index path as MouseLeave, then the host callback applies the hover
        /// highlight.
        /// </summary>
        private void UC_Panel_7C90_1_B550_MouseEnter(object sender, MouseEventArgs e)
        {
            MainData.iEnterCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            MouseEnterCallback();
        }
        //公開方法
        public void SetMouseEnterStyle()
        {
            // Indices above 8 are ignored, and 5 to 8 share the sixth rectangle. The hover tint is
            // 0.2, stronger than the 0.1 that SetMouseLeaveStyle leaves on a checked zone.
            if (MainData.iEnterCallBackIndex > 8) { return; }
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
        /// Indices above 8 are ignored. Indices 5 to 8 use the sixth rectangle and radio button. A
        /// checked zone keeps a faint 0.1 highlight; otherwise it is cleared.
        /// </summary>
        public void SetMouseLeaveStyle()
        {
            if (MainData.iLeaveCallBackIndex > 8) { return; }
            if (MainData.iLeaveCallBackIndex >= 5)
            {
                if (listRadio[5].IsChecked.Value)
                {
                    listRest[5].Opacity = 0.1;
                }
                else
                {
                    listRest[5].Opacity = 0.0;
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
                    listRest[MainData.iLeaveCallBackIndex].Opacity = 0.0;
                }
            }
        }

        /// <summary>
        /// Indices above 8 clear all selection. Indices 5 to 8 check the sixth radio button. Every
        /// highlight rectangle is reset after the check.
        /// </summary>
        public void SetCheckedStyle()
        {
            if (MainData.iCheckedCallBackIndex > 8)
            {
                ClearAllRect();
            }
            else
            {
                if (MainData.iCheckedCallBackIndex >= 5)
                {
                    listRadio[5].IsChecked = true;
                }
                else
                {
                    listRadio[MainData.iCheckedCallBackIndex].IsChecked = true;
                }
                // The checked zone is reset to 0 here as well; its 0.1 tint only appears later,
                // when SetMouseLeaveStyle runs for it.
                foreach (Rectangle r in listRest)
                {
                    r.Opacity = 0.0;
                }
            }
        }
        /// <summary>
        /// The handlers invoke these delegates directly, so each one must be set before the user
        /// can hover over or check a zone.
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
        /// Resets every highlight and unchecks every radio button. Unchecking raises Unchecked, not
        /// Checked, so no checked callback fires from here.
        /// </summary>
        public void ClearAllRect()
        {
            foreach(Rectangle r in listRest)
            {
                r.Opacity = 0.0;
            }
            foreach(RadioButton r in listRadio)
            {
                r.IsChecked = false;
            }
        }

        /// <summary>
        /// Previews style In_StyleIndex with color In_ColorValue (at least three bytes, RGB) on one
        /// area or on the whole board. Storyboard keys either restart the storyboards in
        /// Array_Storyboard or, for the other "Animations" keys, recolor the overlay shapes. Style
        /// keys set a fill and a Style on the BasicStyle shapes.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // Nothing is previewed unless the downloaded board image is on disk.
            if (!File.Exists(this.SavePath + this.SaveName))
            {
                return;
            }
            // Area 7 with style 14 is redirected to index 29, the second "Animations_Rainbow"
            // entry.
            if ((In_Area == 7)&&(In_StyleIndex==14))
            {
                In_StyleIndex = 29;
            }
            // Areas above 2 return here unless the style is 29. For example, area 5 with style 2
            // does nothing, so the per-area branches below only see In_Area values up to 2.
            if (In_Area > 2 && In_StyleIndex != 29)
            {
                return;
            }
            // Pure black becomes fully transparent (alpha 0); any other color is opaque.
            byte Alph = 255;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                Alph = 0;
            }
            // Both overlays are hidden first; only the general storyboard path below shows them
            // again.
            Animation1.Visibility = Visibility.Hidden;
            Animation2.Visibility = Visibility.Hidden;

            // Only the plural prefix counts: "Animation_Flashing" has '_' where "Animations" has
            // 's', so it takes the Style branch.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                Thread.Sleep(SleepTime);
                // Only Meteor, Stack, Energy and Marquee recolor their mask shapes here. The
                // listed names keep their own colors, and names such as RainbowFlashing reach the
                // empty default case.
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
                    switch (ItemStylesName[In_StyleIndex])
                    {
                        case "Animations_Meteor":
                        case "Animations_Stack":
                            {
                                IO_Meteor_Stack_Energy.Fill = new SolidColorBrush(Color.FromArgb(Alph, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                PCH_Meteor_Stack_Energy.Fill = new SolidColorBrush(Color.FromArgb(Alph, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                JRGB_Mask.Fill = new SolidColorBrush(Color.FromArgb(Alph, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            }
                            break;
                        case "Animations_Energy":
                            {
                                IO_Energy_Mask.Fill = new SolidColorBrush(Color.FromArgb(Alph, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                PCH_Energy_Mask.Fill = new SolidColorBrush(Color.FromArgb(Alph, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                JRGB_Mask.Fill = new SolidColorBrush(Color.FromArgb(Alph, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            }
                            break;
                        case "Animations_JCORSAIR_Marquee":
                            {

                                IO_Marquee.Fill = new SolidColorBrush(Color.FromArgb(Alph, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                PCH_Marquee.Fill = new SolidColorBrush(Color.FromArgb(Alph, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                JRGB_Mask.Fill = new SolidColorBrush(Color.FromArgb(Alph, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            }
                            break;
                        default:
                            break;
                    }
                }
                // Lighting runs one storyboard per area, named after the style plus "_0", "_1" or
                // "_2".
                if (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting"))
                {
                    // After a storyboard effect, all slots are stopped and the three shapes are
                    // reset to the red no-animation style. Tag goes from "Stop" to "Start" around
                    // the change.
                    if (Animations==true)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Stop();
                            }
                        }                  
                        BasicStyle_IO.Tag = "Stop";
                        BasicStyle_PCH.Tag = "Stop";
                        BasicStyle_JRGB.Tag = "Stop";

                        BasicStyle_IO.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        BasicStyle_PCH.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        BasicStyle_JRGB.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        BasicStyle_IO.Style = TryFindResource("Animation_NoAnimation") as Style;
                        BasicStyle_PCH.Style = TryFindResource("Animation_NoAnimation") as Style;
                        BasicStyle_JRGB.Style = TryFindResource("Animation_NoAnimation") as Style;
                        BasicStyle_IO.Tag = "Start";
                        BasicStyle_PCH.Tag = "Start";
                        BasicStyle_JRGB.Tag = "Start";
                        Animations = false;
                    }
                    // Whole board: storyboards "Animations_Lighting_0" to "_2" are loaded into
                    // slots 0 to 2, and any that are missing are skipped.
                    if (In_AllArea)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            Array_Storyboard[i] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + i.ToString()) as Storyboard;
                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Begin();
                            }
                        }
                        return;
                    }
                    else if (In_Area > -1)
                    {
                        // Per area: only that area's shape Tag becomes "Stop". For area 1,
                        // "Animations_Lighting_1" goes into slot 1. An In_Area of -1 without
                        // In_AllArea does nothing further.
                        switch (In_Area)
                        {
                            case 0:
                                BasicStyle_IO.Tag = "Stop";
                                break;
                            case 1:
                                BasicStyle_PCH.Tag = "Stop";
                                break;
                            case 2: BasicStyle_JRGB.Tag = "Stop";
                                break;
                        }
                        Array_Storyboard[In_Area] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + In_Area.ToString()) as Storyboard;
                        if (Array_Storyboard[In_Area] != null)
                        {
                            Array_Storyboard[In_Area].Begin();
                        }
                        return;
                    }
                 
                }
                else
                {
                    if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            Array_Storyboard[i] = TryFindResource("Animations_Rainbow_" + i.ToString()) as Storyboard;
                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Begin();
                            }
                        }
                    }
                    else
                    {
                        // Every other storyboard effect stops all three slots, shows the overlays
                        // and runs one storyboard, keyed by the style name, from slot 0. Example:
                        // area 7 with style 14 becomes 29, "Animations_Rainbow", and ends here.
                        Animations = true;
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Stop();
                            }
                        }
                        Thread.Sleep(SleepTime);
                        Animation1.Visibility = Visibility.Visible;
                        Animation2.Visibility = Visibility.Visible;

                        Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        return;
                    }
                   
                }
            }
            else
            {
                // A null StyleResource (key not found) still lets the fills below change, but no
                // Style is assigned and Tag stays "Stop".
                StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
                if (Animations==true)
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                        {
                            Array_Storyboard[i].Stop();
                        }
                    }
                    BasicStyle_IO.Tag = "Stop";
                    BasicStyle_PCH.Tag = "Stop";
                    BasicStyle_JRGB.Tag = "Stop";

                    BasicStyle_IO.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    BasicStyle_PCH.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    BasicStyle_JRGB.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    BasicStyle_IO.Style = TryFindResource("Animation_NoAnimation") as Style;
                    BasicStyle_PCH.Style = TryFindResource("Animation_NoAnimation") as Style;
                    BasicStyle_JRGB.Style = TryFindResource("Animation_NoAnimation") as Style;
                    BasicStyle_IO.Tag = "Start";
                    BasicStyle_PCH.Tag = "Start";
                    BasicStyle_JRGB.Tag = "Start";
                    Animations = false;
                }
                //Music要常駐
                if (ItemStylesName[In_StyleIndex].Equals("Animation_Music")|| ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP"))
                {
                    Animations = true;
                    In_AllArea = true;
                }
                // Whole board: stops every storyboard, pauses SleepTime, fills all three shapes
                // with the color, then applies the shared style.
                if (In_AllArea)
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                        {
                            Array_Storyboard[i].Stop();
                        }
                    }
                    BasicStyle_IO.Tag = "Stop";
                    BasicStyle_PCH.Tag = "Stop";
                    BasicStyle_JRGB.Tag = "Stop";
                    Thread.Sleep(SleepTime);
                    BasicStyle_IO.Fill = new SolidColorBrush(Color.FromArgb(Alph, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    BasicStyle_PCH.Fill = new SolidColorBrush(Color.FromArgb(Alph, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    BasicStyle_JRGB.Fill = new SolidColorBrush(Color.FromArgb(Alph, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    if (StyleResource != null)
                    {
                        BasicStyle_IO.Style = StyleResource;
                        BasicStyle_PCH.Style = StyleResource;
                        BasicStyle_JRGB.Style = StyleResource;
                        BasicStyle_IO.Tag = "Start";
                        BasicStyle_PCH.Tag = "Start";
                        BasicStyle_JRGB.Tag = "Start";
                    }
                }
                else
                {
                    // Per area (0 to 2): only that area's storyboard slot is stopped and only its
                    // shape is refilled and restyled; -1 changes nothing.
                    if (In_Area > -1)
                    {
                        if (Array_Storyboard[In_Area] != null)
                        {
                            Array_Storyboard[In_Area].Stop();
                        }
                        switch (In_Area)
                        {
                            case 0:
                                BasicStyle_IO.Fill = new SolidColorBrush(Color.FromArgb(Alph, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    BasicStyle_IO.Tag = "Stop";
                                    Thread.Sleep(SleepTime);
                                    BasicStyle_IO.Style = StyleResource;
                                    BasicStyle_IO.Tag = "Start";
                                }
                                break;
                            case 1:
                                BasicStyle_PCH.Fill = new SolidColorBrush(Color.FromArgb(Alph, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    BasicStyle_PCH.Tag = "Stop";
                                    Thread.Sleep(SleepTime);
                                    BasicStyle_PCH.Style = StyleResource;
                                    BasicStyle_PCH.Tag = "Start";
                                }
                                break;
                            case 2:
                                BasicStyle_JRGB.Fill = new SolidColorBrush(Color.FromArgb(Alph, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    BasicStyle_JRGB.Tag = "Stop";
                                    Thread.Sleep(SleepTime);
                                    BasicStyle_JRGB.Style = StyleResource;
                                    BasicStyle_JRGB.Tag = "Start";
                                }
                                break;
                        }
                    }
                }
            }
        }
    }
}
