/*
 * Shows a motherboard picture with clickable zone hotspots, and previews lighting effects on four
 * zone paths over that picture. The constructor picks a picture file from the device image table,
 * then a background task downloads it into a local cache if it is missing and loads it on the UI
 * thread. If no picture can be loaded, a built-in picture is shown and the overlays are hidden.
 * Radio-button hover and check events store the button's index in shared MainData fields and then
 * call the host's callbacks, which can read those indices back through the Set…Style methods.
 * SetStyleEffect maps a style index to a storyboard or a Style and applies it to one zone or to
 * all zones, using Array_Storyboard and the Animations flag to stop and reset earlier effects
 * first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Resources;
using System.Windows.Shapes;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using Windows.Storage;
using Windows.Graphics.Imaging;
using Windows.Storage.Streams;
using CS_CommonAPI;
using Windows.System;
using Windows.System.UserProfile;

using System.Windows.Media.Effects;
using Microsoft.Win32;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// Interaction logic for UC_Panel_7C05_1_X299M.xaml
    /// </summary>
    public partial class UC_Panel_7C05_1_X299M : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Set while a layer animation or a music style owns the zone paths. The next effect that
        /// does not use the layer reads it, stops every storyboard and resets Path1–Path4 to red
        /// with the "Animation_NoAnimation" style before applying itself.
        /// </summary>
        private bool Animations = false;
        /// <summary>
        /// Holds the Style found for the last non-"Animations" style name. It stays null when the
        /// resource lookup fails, and the style swaps are then skipped.
        /// </summary>
        private Style StyleResource = null;
        /// <summary>
        /// Hides the three overlay layers when the built-in fallback picture is shown, so hotspots
        /// and effect previews never appear over it.
        /// </summary>
        void HiddenAnimation()
        {
            this.All.Visibility = Visibility.Hidden;
            this.Animation.Visibility = Visibility.Hidden;
            this.Radio.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Shows the overlays again once a downloaded board picture has loaded successfully.
        /// </summary>
        void ShowAnimation()
        {
            this.All.Visibility = Visibility.Visible;
            this.Animation.Visibility = Visibility.Visible;
            this.Radio.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// One running storyboard per zone slot, indexed by In_Area (0–3). Slot 0 is also used by
        /// the single-layer "Animations_*" effects, so a layer effect replaces whatever zone 0 was
        /// running.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[4];

        /// <summary>
        /// Highlight rectangles kept in the same order as listRadio, so one index picks both a
        /// button and its rectangle (Rect1 with PCH, Rect6 with JRAINBOW2).
        /// </summary>
        List<Rectangle> listRest = new List<Rectangle>();
        List<RadioButton> listRadio = new List<RadioButton>();

        /// <summary>
        /// Pause, in milliseconds, taken between stopping one effect and applying the next.
        /// </summary>
        private int SleepTime = 10;

        /// <summary>
        /// Filled in by the background task in the constructor. SetStyleEffect reads SavePath and
        /// SaveName to find out whether a board picture is available.
        /// </summary>
        private string DownloadUrl = string.Empty;
        private string SavePath = string.Empty;
        private string SaveName = string.Empty;

        /// <summary>
        /// Device is matched against the first field of each image definition. The picture work
        /// runs on a task, so the hotspot lists below are filled before the picture finishes
        /// loading.
        /// </summary>
        public UC_Panel_7C05_1_X299M(String Device)
        {
            InitializeComponent();

            String SourceResource = String.Empty;

            // setting MB image
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                // Each definition is a comma-separated line: device name, market filter and
                // picture file name. At least three fields are expected.
                String[] bits = DataCenter.List_Device_Image_Define[i].Split(',');
                if (bits[0].Equals(Device))
                {
                    // An empty market field matches any platform. Otherwise the platform's MKT
                    // string must contain it. Example: "X,,a.png" matches device "X" anywhere, but
                    // "X,EU,b.png" matches only when MKT contains "EU". The first match ends the
                    // search.
                    if (bits[1] == "" || DataCenter.PlatformInfo.MKT.Contains(bits[1]))
                    {
                        SourceResource = bits[2];
                        break;
                    }
                }
            }

            // A device without a matching definition goes straight to the built-in picture and has
            // no overlays.
            if (SourceResource != String.Empty)
            {
                Task.Factory.StartNew(() => {
                    // The overlay's visibility is read on the UI thread. The result records
                    // whether this control is the one that shows the loading overlay, so at the
                    // end it hides only an overlay it started itself.
                    Boolean loadingisRun = Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));
                    if (!loadingisRun)
                        { Application.Current.Dispatcher.BeginInvoke(new Action(() => { MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible; MainData.main_window.story.Begin(); })); }
                    // When either locale ID equals 2052 or the home region is "CN", the first
                    // download host is used; otherwise the second one is used. Both URLs end with
                    // the picture file name.
                    if (DataCenter.PlatformInfo.OS_LCID == 2052 || DataCenter.PlatformInfo.DisplayLCID == 2052 || GlobalizationPreferences.HomeGeographicRegion=="CN")
                    { DownloadUrl = " https://liveupdate-cn.example/autobios/product_pic/MB/" + SourceResource; }
                    else { DownloadUrl = " https://liveupdate.example/autobios/product_pic/MB/" + SourceResource; }
                    // The cache folder sits under the platform's ProgramData path. SavePath ends
                    // with a backslash, so SavePath + SaveName gives the full file path.
                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\Mystic Light\\images\\MiddleZone\\Style_Button_MB\\";
                    SaveName = SourceResource;
                    // Only a missing cached file is downloaded. The result is logged either way,
                    // and a failed download leaves no file, which leads to the fallback picture
                    // below.
                    if (!File.Exists(SavePath + SaveName))
                    {
                        if(C_Web.Download(DownloadUrl, SavePath, SaveName))
                            MainData.LogMessage.WriteErrLog("Download Image Success: "+ SavePath + SaveName);
                        else
                            MainData.LogMessage.WriteErrLog("Download Image Fail: " + SavePath + SaveName);
                    }
                    // WPF elements must be changed on the UI thread, so the picture is loaded back
                    // through the dispatcher. A load error removes the cached file, so it is
                    // fetched again, and the built-in picture is shown.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => {   
                        if (File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage B = new BitmapImage();
                                B.BeginInit();
                                B.CacheOption = BitmapCacheOption.OnLoad;
                                B.UriSource = new System.Uri(System.IO.Path.Combine(SavePath, SaveName));
                                B.EndInit();
                                this.bg.Source = B;
                                ShowAnimation();
                            }
                            catch
                            {
                                // Deleting the unreadable file lets the next check fall through to
                                // the built-in picture, and the next time this control is built
                                // the file is downloaded again.
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // This runs both when there was no cached file and when the load above
                        // failed and deleted it.
                        if (!File.Exists(SavePath + SaveName))
                        {
                            try
                            {
                                BitmapImage B = new BitmapImage();
                                B.BeginInit();
                                B.CacheOption = BitmapCacheOption.OnLoad;
                                B.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                B.EndInit();
                                this.bg.Source = B;
                                HiddenAnimation();
                            }
                            catch
                            {

                            }
                        }
                        // Hides the loading overlay only when this control was the one that showed
                        // it.
                        if (!loadingisRun) { MainData.main_window.story.Stop(); MainData.main_window.Canvas_Loading.Visibility = Visibility.Hidden; }
                    }));
                });
            }
            else
            {
                // OnLoad caching reads the image fully during EndInit, so any decode error
                // surfaces inside this try block.
                try
                {
                    BitmapImage B = new BitmapImage();
                    B.BeginInit();
                    B.CacheOption = BitmapCacheOption.OnLoad;
                    B.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                    B.EndInit();
                    this.bg.Source = B;
                    HiddenAnimation();
                }
                catch
                {

                }
            }

            // The add order must match listRadio, because the hover and check styles index both
            // lists with the same number.
            listRest.Add(this.Rect1);
            listRest.Add(this.Rect2);
            listRest.Add(this.Rect3);
            listRest.Add(this.Rect4);
            listRest.Add(this.Rect5);
            listRest.Add(this.Rect6);

            listRadio.Add(this.PCH);
            listRadio.Add(this.MysticLight);
            listRadio.Add(this.JRGB1);
            listRadio.Add(this.JRGB2);
            listRadio.Add(this.JRAINBOW1);
            listRadio.Add(this.JRAINBOW2);

            // Each button's Tag holds its list index as a string, which the mouse handlers convert
            // back with Convert.ToInt32. All buttons share the same three handlers.
            for (int i = 0; i < listRadio.Count; i++)
            {
                listRadio[i].Tag = i.ToString();

                listRadio[i].MouseEnter += new MouseEventHandler(UC_Panel_7C05_1_X299M_MouseEnter);
                listRadio[i].MouseLeave += new MouseEventHandler(UC_Panel_7C05_1_X299M_MouseLeave);
                listRadio[i].Checked += new RoutedEventHandler(UC_Panel_7C05_1_X299M_Checked);
            }
        }

        /// <summary>
        /// Maps the button name to the same index as its Tag. The index is stored in MainData
        /// before CheckedCallback runs, so the callback can read it, for example through
        /// SetCheckedStyle. Names not listed do nothing.
        /// </summary>
        private void UC_Panel_7C05_1_X299M_Checked(object sender, RoutedEventArgs e)
        {
            switch (((sender as RadioButton).Name))
            {
                case "PCH":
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
                case "JRGB2":
                    MainData.iCheckedCallBackIndex = 3;
                    CheckedCallback();
                    break;
                case "JRAINBOW1":
                    MainData.iCheckedCallBackIndex = 4;
                    CheckedCallback();
                    break;
                case "JRAINBOW2":
                    MainData.iCheckedCallBackIndex = 5;
                    CheckedCallback();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The leave and enter handlers store the button index in separate MainData fields, so a
        /// leave and an enter that follow each other do not overwrite each other's index. The
        /// callbacks are called directly, so they must be assigned before the user can hover.
        /// </summary>
        private void UC_Panel_7C05_1_X299M_MouseLeave(object sender, MouseEventArgs e)
        {
            MainData.iLeaveCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            MouseLeaveCallback();
        }

        private void UC_Panel_7C05_1_X299M_MouseEnter(object sender, MouseEventArgs e)
        {
            MainData.iEnterCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            MouseEnterCallback();
        }

        /// <summary>
        /// Host-supplied callbacks. Their return values are ignored by this control.
        /// </summary>
        private Func<object> mouse_enter_Callback;
        private Func<object> mouse_leave_Callback;
        private Func<object> checked_Callback;

        /// <summary>
        /// Reads the index the enter handler stored and dims that button's rectangle to 0.2 as a
        /// hover highlight.
        /// </summary>
        public void SetMouseEnterStyle()
        {
            listRest[MainData.iEnterCallBackIndex].Opacity = 0.2;
        }

        /// <summary>
        /// A checked button returns to a faint 0.1 highlight, and an unchecked one returns to fully
        /// clear.
        /// </summary>
        public void SetMouseLeaveStyle()
        {
            if(listRadio[MainData.iLeaveCallBackIndex].IsChecked.Value)
                listRest[MainData.iLeaveCallBackIndex].Opacity = 0.1;
            else
                listRest[MainData.iLeaveCallBackIndex].Opacity = 0;
        }

        public void SetCheckedStyle()
        {
            // Setting IsChecked raises Checked when the button was unchecked, which runs the
            // Checked handler and CheckedCallback again with the same index. All rectangles are
            // then cleared, including the checked one's.
            listRadio[MainData.iCheckedCallBackIndex].IsChecked = true;
            foreach (Rectangle rect in listRest)
                rect.Opacity = 0;
        }

        /// <summary>
        /// Mouse enter event.
        /// </summary>
        public Func<object> MouseEnterCallback
        {
            get { return mouse_enter_Callback; }
            set { mouse_enter_Callback = value; }
        }

        /// <summary>
        /// Mouse leave event.
        /// </summary>
        public Func<object> MouseLeaveCallback
        {
            get { return mouse_leave_Callback; }
            set { mouse_leave_Callback = value; }
        }

        public Func<object> CheckedCallback
        {
            get { return checked_Callback; }
            set { checked_Callback = value; }
        }


        /// <summary>
        /// Clears every highlight and unchecks every radio button without setting any MainData
        /// index.
        /// </summary>
        public void ClearAllRect()
        {
            foreach (Rectangle rect in listRest)
                rect.Opacity = 0;

            foreach (RadioButton rect in listRadio)
                rect.IsChecked = false;
        }

        /// <summary>
        /// Indexed by In_StyleIndex (0–29). Names starting with "Animations" are storyboard
        /// resources, while names starting with "Animation_" are Style resources. Some names
        /// repeat, for example MusicPOP at 11, 12 and 14 and ColorRing at 1 and 29, so different
        /// indices can lead to the same effect.
        /// </summary>
        string[] ItemStylesName = {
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
                "Animation_Music",//Music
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
        /// Set animation & Color
        /// </summary>
        /// <param name="In_AllArea"></param>
        /// <param name="In_Area">-1:All area</param>
        /// <param name="In_StyleIndex"></param>
        /// <param name="In_ColorValue"></param>
        public void SetStyleEffect(Boolean In_AllArea, Int32 In_Area, Int32 In_StyleIndex, Byte[] In_ColorValue)
        {
            // Effects are drawn only over a cached board picture, so nothing happens until the
            // constructor's task has stored the file. In_ColorValue needs at least three bytes (R,
            // G, B), and In_StyleIndex must be within the name table.
            if (!File.Exists(SavePath + SaveName)) { return; }
            // Only zones 0–3 exist. Negative values mean "all" or "none", depending on In_AllArea.
            if (In_Area > 3) { return; }
            Byte Opacity = Convert.ToByte(255);
            // Pure black is treated as light off: alpha becomes 0, so the zone fill turns
            // transparent instead of black.
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0) { Opacity = 0; }//Light Off

            //Close Animation
            this.Animation.Visibility = System.Windows.Visibility.Hidden;
            // IndexOf(...) == 0 is a prefix test. "Animations_Meteor" passes, but "Animation_Off"
            // fails because its tenth character is '_'. Names that fail use the Style branch
            // further below.
            if (this.ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)//Animations
            {
                Thread.Sleep(SleepTime);

                // The effects listed here keep colors set by their storyboards. Only the four
                // cases in the switch below recolor their own paths with the requested color.
                if (!(this.ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow")
                    || this.ItemStylesName[In_StyleIndex].Equals("Animations_Lighting")
                    || this.ItemStylesName[In_StyleIndex].Equals("Animations_ColorRing")
                    || this.ItemStylesName[In_StyleIndex].Equals("Animations_Planetary")
                    || this.ItemStylesName[In_StyleIndex].Equals("Animations_DoubleMeteor")
                    || this.ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Blink")
                    || this.ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Clock")
                    || this.ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorPulse")
                    || this.ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorShift")
                    || this.ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorWave")
                    || this.ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_RainbowWave")
                    || this.ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Visor")
                    ))
                {
                    // Example: index 2, "Animations_Meteor", with color (0,255,0) fills Path6 and
                    // Path8 opaque green. It then falls through to the layer code, which starts
                    // the "Animations_Meteor" storyboard in slot 0.
                    switch (this.ItemStylesName[In_StyleIndex])
                    {
                        case "Animations_Meteor":
                            Path6.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Path8.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_Stack":
                            Path9.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Path10.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_Energy":
                            Energy.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_JCORSAIR_Marquee":
                            Path27.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Path28.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Path29.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Path30.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                    }//switch(
                }//if(
                // Lighting runs per zone, with one storyboard per slot. Its resources are named
                // with a zone suffix, such as "Animations_Lighting_0" through "_3".
                if (this.ItemStylesName[In_StyleIndex].Equals("Animations_Lighting")
                     || this.ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow")
                    )
                {//Close Animations
                    // Clears a layer effect or a music style left running earlier, before the
                    // per-zone storyboards start.
                    if (Animations)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Stop();
                            }//if(
                        Path1.Tag = "Stop"; Path2.Tag = "Stop"; Path3.Tag = "Stop"; Path4.Tag = "Stop";
                        Path1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
                        Path2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
                        Path3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
                        Path4.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
                        Path1.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path2.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path3.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path4.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path1.Tag = "Start"; Path2.Tag = "Start"; Path3.Tag = "Start"; Path4.Tag = "Start";
                        Animations = false;
                    }//if(
                    // In all-zone mode every slot is reloaded. A missing resource leaves that slot
                    // null, and that zone simply does not animate.
                    if (In_AllArea)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            Array_Storyboard[i] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + i.ToString()) as Storyboard;
                            if (Array_Storyboard[i] != null) { Array_Storyboard[i].Begin(); }
                        }//for(
                        return;
                    }//All
                    // With a negative area and no all-zone flag, there is no zone to target, so
                    // nothing more is started.
                    if (In_Area < 0) { return; }
                    // Area numbers map to paths out of order: area 2 drives Path4 and area 3
                    // drives Path3, as in the area table further below.
                    switch (In_Area)//stop animation
                    {
                        case 0: Path1.Tag = "Stop"; break;
                        case 1: Path2.Tag = "Stop"; break;
                        case 2: Path4.Tag = "Stop"; break;
                        case 3: Path3.Tag = "Stop"; break;
                    }//switch(
                    // Replaces only this zone's slot. The other zones keep their storyboards
                    // running.
                    Array_Storyboard[In_Area] = TryFindResource(this.ItemStylesName[In_StyleIndex] + "_" + In_Area.ToString()) as Storyboard;
                    if (Array_Storyboard[In_Area] != null) { Array_Storyboard[In_Area].Begin(); }
                    return;
                }
                else //other animation
                {
                    // No entry in the name table is "Animations_Default", so this check only
                    // matters if such a name is added later.
                    if (this.ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
                    {
                        //same as "Animations_Rainbow"
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            Array_Storyboard[i] = TryFindResource("Animations_Rainbow_" + i.ToString()) as Storyboard;
                            if (Array_Storyboard[i] != null) { Array_Storyboard[i].Begin(); }
                        }//for(
                        return;
                    }
                    // Marks that the layer is in use, so the next non-layer effect resets the zone
                    // paths first. All layer animations share slot 0, so any storyboard already in
                    // that slot is stopped before it is replaced.
                    Animations = true;

                    this.Animation.Visibility = System.Windows.Visibility.Visible;

                    // The previous slot-0 storyboard is stopped before the lookup. If the new
                    // resource is missing, the slot is left null and no animation runs.
                    if (Array_Storyboard[0] != null) { Array_Storyboard[0].Stop(); }
                    Array_Storyboard[0] = TryFindResource(this.ItemStylesName[In_StyleIndex]) as Storyboard;
                    if (Array_Storyboard[0] != null) { Array_Storyboard[0].Begin(); }
                    return;
                }
            }
            else //other style
            {
                // The Style is looked up before the reset below, and it is applied later only if
                // the lookup found one.
                StyleResource = TryFindResource(this.ItemStylesName[In_StyleIndex]) as Style;
                // Same reset as in the Lighting branch: stop all slots, then return each zone path
                // to the red "Animation_NoAnimation" style.
                if (Animations)//Close Animations
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                        if (Array_Storyboard[i] != null)
                        {
                            Array_Storyboard[i].Stop();
                        }//if(
                    Path1.Tag = "Stop"; Path2.Tag = "Stop"; Path3.Tag = "Stop"; Path4.Tag = "Stop";
                    Path1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
                    Path2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
                    Path3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
                    Path4.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
                    Path1.Style = TryFindResource("Animation_NoAnimation") as Style;
                    Path2.Style = TryFindResource("Animation_NoAnimation") as Style;
                    Path3.Style = TryFindResource("Animation_NoAnimation") as Style;
                    Path4.Style = TryFindResource("Animation_NoAnimation") as Style;
                    Path1.Tag = "Start"; Path2.Tag = "Start"; Path3.Tag = "Start"; Path4.Tag = "Start";
                    Animations = false;
                }//if (Animations)
                // Music styles always cover all zones and set Animations, so whatever effect comes
                // next resets the paths first.
                if (this.ItemStylesName[In_StyleIndex].Equals("Animation_Music")
                    || this.ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP"))
                {
                    Animations = true; In_AllArea = true;
                }
                // Stops every zone's storyboard and then gives all four paths the same color and
                // Style.
                if (In_AllArea)//Setting all style
                {
                    //Close Animation
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                        if (Array_Storyboard[i] != null)
                        {
                            Array_Storyboard[i].Stop();
                        }//if(
                    Path1.Tag = "Stop"; Path2.Tag = "Stop"; Path3.Tag = "Stop"; Path4.Tag = "Stop";
                    // Tag is set to "Stop" before the fill and style change and to "Start" after
                    // it. The per-zone cases below keep the same order.
                    Thread.Sleep(SleepTime);

                    Path1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path4.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    // Without a Style, the paths get the new color, but their Tags stay "Stop".
                    if (StyleResource != null)
                    {
                        Path1.Style = StyleResource;
                        Path2.Style = StyleResource;
                        Path3.Style = StyleResource;
                        Path4.Style = StyleResource;
                        Path1.Tag = "Start"; Path2.Tag = "Start"; Path3.Tag = "Start"; Path4.Tag = "Start";
                    }//if(
                }
                else if (In_Area > -1)//setting one area
                {
                    //* Parameters
                    //In_Area :
                    //0 : btn1              --path1
                    //1 : btn2              --path2
                    //2 : JRainbow1         --path4
                    //3 : JRainbow2         --path3
                    //In_StyleIndex :
                    //0 : Off
                    //1 : ColorRing
                    //2 : Meteor
                    //3 : Stack
                    //4 : Breathing
                    //5 : Flashing
                    //6 : DoubleFlashing
                    //7 : NoAnimation
                    //8 : Lighting
                    //9 : CPU Temp
                    //10: Random
                    //11: MusicPOP1 
                    //12: MusicPOP2
                    //13: Music1
                    //14: Music2
                    //In_ColorValue : RR GG BB

                    //Close Animation
                    if (Array_Storyboard[In_Area] != null)
                    {
                        // Only this zone's storyboard is stopped. The slot keeps its reference,
                        // and other zones are left untouched.
                        Array_Storyboard[In_Area].Stop();
                    }

                    // The case labels follow the area table above: areas 2 and 3 write Path4 and
                    // Path3. The default case is unreachable, since negative areas skip this block
                    // and areas above 3 returned at the top.
                    switch (In_Area)
                    {
                        default:
                            break;
                        case 0:
                            {
                                Path1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                // Example: area 0, index 4 ("Animation_Breathing"), color
                                // (255,0,0). Path1 is filled opaque red, its Tag is set to "Stop",
                                // there is a 10 ms pause, the Breathing style is applied, and the
                                // Tag is set back to "Start".
                                if (StyleResource != null) { Path1.Tag = "Stop"; System.Threading.Thread.Sleep(SleepTime); Path1.Style = StyleResource; Path1.Tag = "Start"; }
                                break;
                            }//case 0:
                        case 1:
                            {
                                Path2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null) { Path2.Tag = "Stop"; System.Threading.Thread.Sleep(SleepTime); Path2.Style = StyleResource; Path2.Tag = "Start"; }
                                break;
                            }//case 1:
                        case 2:
                            {
                                Path4.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null) { Path4.Tag = "Stop"; System.Threading.Thread.Sleep(SleepTime); Path4.Style = StyleResource; Path4.Tag = "Start"; }
                                break;
                            }//case 2:
                        case 3:
                            {
                                Path3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null) { Path3.Tag = "Stop"; System.Threading.Thread.Sleep(SleepTime); Path3.Style = StyleResource; Path3.Tag = "Start"; }
                                break;
                            }//case 3:
                    }//switch(
                }//else if(setting area)
            }

        }

    }
}
