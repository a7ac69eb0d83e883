/*
 * Shows a device picture with three shapes, PCH_BasicStyle, JRGB_1_BasicStyle and
 * JRGB_2_BasicStyle, and mirrors the selected lighting style on them. The constructor picks an
 * image name for the device and fetches the file on a background task. It then loads the file on
 * the UI dispatcher and shows the effect layers, or shows a built-in fallback picture and hides
 * them. SetStyleEffect maps a style index to a resource name through ItemStylesName. Names
 * starting with "Animations" run Storyboards kept in Array_Storyboard; other names apply a Style
 * to the shapes. The Animations flag records that a storyboard-type effect ran, so the next style
 * change resets the shapes first. SetStyleEffect does nothing until the downloaded image file
 * exists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_7D54_2_X570S.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7D54_2_X570S : UserControl
    {
        /// <summary>
        /// Device is matched against the first comma-separated field of each entry in
        /// DataCenter.List_Device_Image_Define to find the picture for this panel.
        /// </summary>
        public UC_Panel_7D54_2_X570S(string Device)
        {
            this.InitializeComponent();
            // The whole control stays hidden until HiddenAnimation or ShowAnimation runs, so
            // nothing shows before the picture has been chosen.
            LayoutRoot.Visibility = Visibility.Hidden;
            //
            string imageName = string.Empty;
            // Each definition is read as "device,marketing filter,image file". The first entry
            // wins if its device field equals Device and its filter is empty or appears in
            // PlatformInfo.MKT. For example, with MKT containing "X" and entries "D,Y,a.png" then
            // "D,X,b.png", the result is b.png.
            for (int i = 0; i < DataCenter.List_Device_Image_Define.Count; i++)
            {
                string[] define = DataCenter.List_Device_Image_Define[i].Split(',');
                if (define[0].Equals(Device))
                    if (define[1].Equals(string.Empty) || DataCenter.PlatformInfo.MKT.Contains(define[1]))
                    {
                        imageName = define[2];
                        break;
                    }
            }
            // If no definition matched, the else branch loads the built-in picture at once, with
            // no download.
            if (!imageName.Equals(string.Empty))
            {
                // Downloading and file polling sleep between attempts, so they run on a worker
                // thread; anything touching controls goes back through the dispatcher.
                Task.Factory.StartNew(() =>
                {
                    // The loading overlay's state is read synchronously on the UI thread.
                    // loadingisRun remembers whether someone else had it showing, so this panel
                    // later stops only an overlay it started itself.
                    bool loadingisRun = Application.Current.Dispatcher.Invoke(() => MainData.main_window.Canvas_Loading.Visibility.Equals(Visibility.Visible));
                    if (!loadingisRun)
                    {
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                            MainData.main_window.story.Begin();
                        }));
                    }
                    //
                    if (DataCenter.PlatformInfo.OS_LCID == 0x0804 || DataCenter.PlatformInfo.DisplayLCID == 0x0804 || Windows.System.UserProfile.GlobalizationPreferences.HomeGeographicRegion == "CN")
                    {
                        // The first host is chosen when either the OS or the display LCID is
                        // 0x0804, or when the home geographic region is "CN"; every other case
                        // uses the second host.
                        DownloadUrl = " https://liveupdate.vendor-cn.example/autobios/product_pic/MB/" + imageName;
                    }
                    else
                    {
                        DownloadUrl = " https://liveupdate.vendor.example/autobios/product_pic/MB/" + imageName;
                    }
                    // Path_ProgramData is joined by plain concatenation, so it has to end with a
                    // separator. SavePath ends with a backslash, which makes SavePath + SaveName
                    // and Path.Combine below name the same file.
                    SavePath = DataCenter.PlatformInfo.Path_ProgramData + @"Vendor Center\Mystic Light\images\MiddleZone\Style_Button_MB\";
                    SaveName = imageName;
                    // A file already on disk is reused as is. Only a missing file triggers the
                    // download.
                    if (File.Exists(SavePath + SaveName).Equals(false))
                    {
                        // At most three download attempts are made. A success breaks out, so the
                        // 100 ms pause at the end of the loop only follows a failed attempt.
                        for (int i = 0; i < 3; i++)
                        {
                            if (CS_CommonAPI.C_Web.Download(DownloadUrl, SavePath, SaveName))
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Success: " + SavePath + SaveName);
                                //validate file create
                                for (int i2 = 0; i2 < 3; i2++)
                                {
                                    if (File.Exists(SavePath + SaveName).Equals(true))
                                        break;
                                    Thread.Sleep(100);
                                    MainData.LogMessage.WriteErrLog("wait image create: " + (i2 + 1));
                                }
                                break;
                            }
                            else
                            {
                                MainData.LogMessage.WriteErrLog("Download Image Fail: " + SavePath + SaveName);
                            }
                            Thread.Sleep(100);
                        }
                    }
                    //
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // The downloaded file is decoded on the UI thread, because bg and the
                        // effect shapes belong to it.
                        if (File.Exists(SavePath + SaveName).Equals(true))
                        {
                            try
                            {
                                BitmapImage b = new BitmapImage();
                                b.BeginInit();
                                // OnLoad decodes the whole file during EndInit and releases it
                                // afterwards, which lets the catch block below delete the file.
                                b.CacheOption = BitmapCacheOption.OnLoad;
                                b.UriSource = new Uri(Path.Combine(SavePath, SaveName));
                                b.EndInit();
                                bg.Source = b;
                                ShowAnimation();
                            }
                            catch (Exception ex)
                            {
                                MainData.LogMessage.WriteErrLog("Update Middle Image ex: " + ex.Message);
                                // A file that fails to decode is deleted. Because of the
                                // File.Exists test above, the next construction then downloads it
                                // again, and the check just below sees it missing and shows the
                                // fallback now.
                                try { File.Delete(SavePath + SaveName); } catch { }
                            }
                        }
                        // This is a second, separate check rather than an else. It also catches a
                        // file that was deleted by the catch above in this same pass.
                        if (File.Exists(SavePath + SaveName).Equals(false))
                        {
                            try
                            {
                                BitmapImage b = new BitmapImage();
                                b.BeginInit();
                                b.CacheOption = BitmapCacheOption.OnLoad;
                                // The fallback picture comes from the application's own resources,
                                // so it needs no download. HiddenAnimation then hides the effect
                                // layers, which fit only the downloaded picture.
                                b.UriSource = new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-MB.png");
                                b.EndInit();
                                bg.Source = b;
                                HiddenAnimation();
                            }
                            catch
                            {

                            }
                        }
                        //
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
                try
                {
                    // The same built-in fallback as the dispatcher path, loaded synchronously
                    // because no download is involved.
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
        }

        /// <summary>
        /// Reveals the control with only the picture: every effect layer stays hidden.
        /// </summary>
        private void HiddenAnimation() 
        {
            PCH_BasicStyle.Visibility = Visibility.Hidden;
            Animation.Visibility = Visibility.Hidden;
            JRGB_1_BasicStyle.Visibility = Visibility.Hidden;
            JRGB_2_BasicStyle.Visibility = Visibility.Hidden;
            LayoutRoot.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Reveals the control together with its effect layers. It is called only after the
        /// downloaded picture has loaded.
        /// </summary>
        private void ShowAnimation() 
        {
            PCH_BasicStyle.Visibility = Visibility.Visible;
            Animation.Visibility = Visibility.Visible;
            JRGB_1_BasicStyle.Visibility = Visibility.Visible;
            JRGB_2_BasicStyle.Visibility = Visibility.Visible;
            LayoutRoot.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Set to true after a storyboard-type effect (Weather, storyboard animations, Music
        /// styles). While it is true, the next Lighting or Style change first stops every
        /// storyboard and puts all three shapes back on Animation_NoAnimation.
        /// </summary>
        bool Animations = false;
        /// <summary>
        /// The Style found for the current style name, shared by the branches of SetStyleEffect. It
        /// may be null when no resource has that key.
        /// </summary>
        Style StyleResource;
        /// <summary>
        /// One slot per area, 0 to 2. Lighting keeps a per-area storyboard in each slot; other
        /// storyboard effects use slot 0 only.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[3];
        List<System.Windows.Shapes.Rectangle> listRest = new List<System.Windows.Shapes.Rectangle>();
        List<System.Windows.Controls.RadioButton> listRadio = new List<RadioButton>();
        /// <summary>
        /// Delay in milliseconds used between stopping an effect and applying the next one.
        /// </summary>
        int SleepTime = 10;
        /// <summary>
        /// The array index is the style index passed to SetStyleEffect. Names beginning with
        /// "Animations" are looked up as Storyboards; names beginning with "Animation_" are looked
        /// up as Styles. Several indices share a name, such as 11, 12 and 14 for MusicPOP and 1 and
        /// 30 for rainbow.
        /// </summary>
        private string[] ItemStylesName = new string[] 
        { 
            "Animation_Off",// 0
            "Animations_Rainbow",// 1
			"Animations_Meteor",// 2
			"Animations_Stack",// 3
			"Animation_Breathing",// 4
			"Animation_Flashing",// 5
            "Animation_Doubleflashing",// 6
            "Animation_NoAnimation",// 7
            "Animations_Lighting",// 8
			"Animation_CPUTemp",// 9
			"Animation_Random",// 10
			"Animation_MusicPOP",//11
			"Animation_MusicPOP",// 12
			"Animation_Music",// 13
			"Animation_MusicPOP",// 14
			"Animation_Music",// 15
			"Animations_ColorRing",// 16
			"Animations_Planetary",// 17
			"Animations_DoubleMeteor",// 18
			"Animations_Energy",// 19
			"Animations_JCORSAIR_Blink",// 20
			"Animations_JCORSAIR_Clock",// 21
			"Animations_JCORSAIR_ColorPulse",// 22
			"Animations_JCORSAIR_ColorShift",// 23
			"Animations_JCORSAIR_ColorWave",// 24
			"Animations_JCORSAIR_Marquee",// 25
			"Animations_JCORSAIR_Visor",// 26
			"Animations_RainbowFlashing",// 27
			"Animations_RainbowDoubleflashing",// 28
			"Animations_Weather",// 29
			"Animations_Rainbow",// 30
		};
        private string DownloadUrl = string.Empty;
        private string SavePath = string.Empty;
        private string SaveName = string.Empty;

        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue) 
        {
            // Style changes are ignored while the downloaded picture is missing, which covers the
            // fallback case where the effect layers are hidden.
            if (!File.Exists(SavePath + SaveName))
            {
                return;
            }
            // Areas 0, 1 and 2 stand for PCH, JRGB_1 and JRGB_2. A larger area is accepted only
            // with style 30, whose rainbow storyboard does not use the area.
            if (In_Area > 2 && In_StyleIndex != 30)
            {
                return;
            }
            // Pure black is turned into a fully transparent fill. For example, {0,0,0} gives alpha
            // 0 and {0,0,1} gives alpha 255. In_ColorValue must hold at least three bytes.
            byte alpha = 255;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
                alpha = 0;
            // The shared Animation layer is hidden on every call; only the generic storyboard
            // branch shows it again.
            Animation.Visibility = Visibility.Hidden;
            if (PCH_BasicStyle.Visibility != Visibility.Visible)
                PCH_BasicStyle.Visibility = Visibility.Visible;
            if (JRGB_1_BasicStyle.Visibility != Visibility.Visible)
                JRGB_1_BasicStyle.Visibility = Visibility.Visible;
            if (JRGB_2_BasicStyle.Visibility != Visibility.Visible)
                JRGB_2_BasicStyle.Visibility = Visibility.Visible;
            //
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                // Blocks the calling thread for SleepTime milliseconds, as the other Sleep calls
                // in this method do.
                Thread.Sleep(SleepTime);
                // Recolouring applies only to the storyboard effects handled by the switch below.
                // The listed names keep the colours defined in their resources.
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
                    && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Visor")
                    )
                {
                    switch (ItemStylesName[In_StyleIndex])
                    {
                        case "Animations_Meteor":
                        case "Animations_Stack":
                            // Meteor and Stack share one PCH shape. Every case also recolours both
                            // JRGB masks with the same ARGB value.
                            PCH_Meteor_Stack_Energy.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            JRGB_1_Mask.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            JRGB_2_Mask.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_Energy":
                            PCH_Energy_Mask.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            JRGB_1_Mask.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            JRGB_2_Mask.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_JCORSAIR_Marquee":
                            PCH_Marquee.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            JRGB_1_Mask.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            JRGB_2_Mask.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        default:
                            break;
                    }
                }
                //
                if (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting"))
                {
                    // Leaving a storyboard or Style effect for Lighting first resets all three
                    // shapes. The storyboards are stopped, PCH gets a half-transparent red fill
                    // (alpha 0x7F), and the JRGB shapes get opaque red, all on
                    // Animation_NoAnimation.
                    if (Animations)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Stop();
                            }
                        }
                        PCH_BasicStyle.Tag = "Stop";
                        JRGB_1_BasicStyle.Tag = "Stop";
                        JRGB_2_BasicStyle.Tag = "Stop";
                        PCH_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb((byte)0x7F, (byte)0xFF, (byte)0x00, (byte)0x00));
                        JRGB_1_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb((byte)0xFF, (byte)0xFF, (byte)0x00, (byte)0x00));
                        JRGB_2_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb((byte)0xFF, (byte)0xFF, (byte)0x00, (byte)0x00));
                        // Tag goes to "Stop" before the new Fill and Style and back to "Start"
                        // after them. This follows the same order as every other branch that
                        // replaces a shape's style.
                        PCH_BasicStyle.Style = TryFindResource("Animation_NoAnimation") as Style;
                        JRGB_1_BasicStyle.Style = TryFindResource("Animation_NoAnimation") as Style;
                        JRGB_2_BasicStyle.Style = TryFindResource("Animation_NoAnimation") as Style;
                        PCH_BasicStyle.Tag = "Start";
                        JRGB_1_BasicStyle.Tag = "Start";
                        JRGB_2_BasicStyle.Tag = "Start";
                        Animations = false;
                    }
                    if (In_AllArea)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            // Lighting uses one storyboard per area, keyed by name plus "_" plus
                            // the area, for example "Animations_Lighting_0" to
                            // "Animations_Lighting_2". A missing key leaves the slot null and it
                            // is skipped.
                            Array_Storyboard[i] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" +i) as Storyboard;
                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Begin();
                            }
                        }
                    }
                    else if (In_Area > -1)
                    {
                        switch (In_Area)
                        {
                            case 0:
                                PCH_BasicStyle.Tag = "Stop";
                                break;
                            case 1:
                                JRGB_1_BasicStyle.Tag = "Stop";
                                break;
                            case 2:
                                JRGB_2_BasicStyle.Tag = "Stop";
                                break;
                            default:
                                break;
                        }
                        // This indexes the array directly, so a negative area skips this branch. Any
                        // area other than 0 to 2 changes no Tag.
                        Array_Storyboard[In_Area] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + In_Area) as Storyboard;
                        if (Array_Storyboard[In_Area] != null)
                        {
                            Array_Storyboard[In_Area].Begin();
                        }
                    }
                }
                else
                {
                    if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            Array_Storyboard[i] = TryFindResource("Animations_Rainbow" + "_" + i) as Storyboard;
                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Begin();
                            }
                        }
                    }
                    else if (ItemStylesName[In_StyleIndex].Equals("Animations_Weather"))
                    {
                        // Weather sets a fixed colour on all three shapes and ignores the RGB
                        // input; only the alpha from black detection still applies.
                        Animations = true;
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Stop();
                            }
                        }
                        Thread.Sleep(SleepTime);
                        StyleResource = TryFindResource("Animation_NoAnimation") as Style;
                        PCH_BasicStyle.Tag = "Stop";
                        JRGB_1_BasicStyle.Tag = "Stop";
                        JRGB_2_BasicStyle.Tag = "Stop";
                        Thread.Sleep(SleepTime);
                        PCH_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(alpha, 0xFF, 0x94, 0x12));
                        JRGB_1_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(alpha, 0xFF, 0x94, 0x12));
                        JRGB_2_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(alpha, 0xFF, 0x94, 0x12));
                        if (StyleResource != null)
                        {
                            PCH_BasicStyle.Style = StyleResource;
                            JRGB_1_BasicStyle.Style = StyleResource;
                            JRGB_2_BasicStyle.Style = StyleResource;
                            PCH_BasicStyle.Tag = "Start";
                            JRGB_1_BasicStyle.Tag = "Start";
                            JRGB_2_BasicStyle.Tag = "Start";
                        }
                        // Returns early so the Weather style is not followed by any storyboard
                        // start.
                        return;
                    }
                    else
                    {
                        // Every other storyboard effect stops whatever is running in the three
                        // slots. It then starts the single storyboard named exactly like the
                        // style, kept in slot 0.
                        Animations = true;
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Stop();
                            }
                        }
                        Thread.Sleep(SleepTime);
                        // The Animation layer, hidden at the top of the method, is shown only for
                        // these whole-board storyboards.
                        if (Animation.Visibility != Visibility.Visible)
                            Animation.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                    }
                }
            }
            else
            {
                // Non-storyboard names resolve to a Style. A null result still lets the fill
                // colour change below but keeps each shape's current Style.
                StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
                // Coming from a storyboard effect, the same reset to red on Animation_NoAnimation
                // as in the Lighting branch is done before the new Style goes on, and the flag is
                // cleared.
                if (Animations)
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                        {
                            Array_Storyboard[i].Stop();
                        }
                    }
                    PCH_BasicStyle.Tag = "Stop";
                    JRGB_1_BasicStyle.Tag = "Stop";
                    JRGB_2_BasicStyle.Tag = "Stop";
                    PCH_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb((byte)0x7F, (byte)0xFF, (byte)0x00, (byte)0x00));
                    JRGB_1_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb((byte)0xFF, (byte)0xFF, (byte)0x00, (byte)0x00));
                    JRGB_2_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb((byte)0xFF, (byte)0xFF, (byte)0x00, (byte)0x00));
                    PCH_BasicStyle.Style = TryFindResource("Animation_NoAnimation") as Style;
                    JRGB_1_BasicStyle.Style = TryFindResource("Animation_NoAnimation") as Style;
                    JRGB_2_BasicStyle.Style = TryFindResource("Animation_NoAnimation") as Style;
                    PCH_BasicStyle.Tag = "Start";
                    JRGB_1_BasicStyle.Tag = "Start";
                    JRGB_2_BasicStyle.Tag = "Start";
                    Animations = false;
                }
                // Music styles always apply to all three areas whatever was requested. They set
                // the flag so the next style change resets the shapes again.
                if (ItemStylesName[In_StyleIndex].Equals("Animation_Music") || ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP"))
                {
                    Animations = true;
                    In_AllArea = true;
                }
                // The all-area path stops all three slots, including per-area Lighting
                // storyboards, then gives every shape the same colour and Style.
                if (In_AllArea)
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                        {
                            Array_Storyboard[i].Stop();
                        }
                    }
                    PCH_BasicStyle.Tag = "Stop";
                    JRGB_1_BasicStyle.Tag = "Stop";
                    JRGB_2_BasicStyle.Tag = "Stop";
                    Thread.Sleep(SleepTime);
                    PCH_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    JRGB_1_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    JRGB_2_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    if (StyleResource != null)
                    {
                        PCH_BasicStyle.Style = StyleResource;
                        JRGB_1_BasicStyle.Style = StyleResource;
                        JRGB_2_BasicStyle.Style = StyleResource;
                        PCH_BasicStyle.Tag = "Start";
                        JRGB_1_BasicStyle.Tag = "Start";
                        JRGB_2_BasicStyle.Tag = "Start";
                    }
                }
                else if (In_Area > -1)
                {
                    // For a single area, only that area's storyboard slot is stopped. The other
                    // areas keep running, which allows a Lighting storyboard on one zone next to a
                    // static style on another.
                    if (Array_Storyboard[In_Area] != null)
                    {
                        Array_Storyboard[In_Area].Stop();
                    }
                    // Only this area's shape gets the new colour and, when found, the Style. Areas
                    // above 2 never get here, because the guard at the top of the method returns
                    // for them.
                    switch (In_Area)
                    {
                        case 0:
                            PCH_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                PCH_BasicStyle.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                PCH_BasicStyle.Style = StyleResource;
                                PCH_BasicStyle.Tag = "Start";
                            }
                            break;
                        case 1:
                            JRGB_1_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                JRGB_1_BasicStyle.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                JRGB_1_BasicStyle.Style = StyleResource;
                                JRGB_1_BasicStyle.Tag = "Start";
                            }
                            break;
                        case 2:
                            JRGB_2_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                JRGB_2_BasicStyle.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                JRGB_2_BasicStyle.Style = StyleResource;
                                JRGB_2_BasicStyle.Tag = "Start";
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
