/*
 * Drives the back-panel preview of this control: the constructor loads a background picture from
 * disk, and SetStyleEffect switches between lighting effects. Each call stops the storyboard kept
 * from the previous call, hides all fourteen overlay shapes, and shows path_for_Andy marked
 * "Stop". Then, only for one device identifier, it either applies a Style to path_for_Andy or
 * hides that path, shows one overlay and begins a storyboard, which it keeps in Array_Storyboard
 * for the next call to stop. The colour bytes become an opaque brush unless all three are zero, in
 * which case the brush is fully transparent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_MAG325CQRF_Back.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_MAG325CQRF_Back : UserControl
    {
        /// <summary>
        /// Milliseconds the calling thread is blocked after the reset and before the new effect is
        /// applied.
        /// </summary>
        int SleepTime = 10;
        Style StyleResource;
        /// <summary>
        /// Single slot holding the storyboard last begun. Style-based effects do not replace it, so
        /// a stopped storyboard may stay here and be stopped again later.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[1];
        public UC_Panel_MAG325CQRF_Back()
        {
            InitializeComponent();
            // Any exception from building the path, the URI or loading the PNG is swallowed.
            // bg.Source is then never assigned and keeps whatever it had after
            // InitializeComponent.
            try
            {
                #region 佈署改資料夾路徑
                BitmapImage bi3 = new BitmapImage();
                bi3.BeginInit();
                bi3.CacheOption = BitmapCacheOption.OnLoad;//不加這段會一直鎖定路徑 再改變路徑時候會出現System.IO.IOException: 由於檔案已在使用中, 無法存取檔案
                // The folder is built from the 32-bit Program Files special folder plus a fixed
                // subpath, so the picture only appears where that tree is installed.
                bi3.UriSource = new Uri(System.IO.Path.Combine($@"{Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86)}\PELRAVEL\PELRAVEL Center\Mystic Light\Images\MiddleZone\Style_Button_Monitor", "MAG325CQRF-QD_2D2.png"));
                bi3.EndInit();
                bg.Source = bi3;
                #endregion
            }
            catch
            {

            };
        }
        /// <summary>
        /// In_ColorValue needs at least three bytes (red, green, blue). They are read before the
        /// device check, so a null or shorter array throws for any MainDevice.
        /// </summary>
        public void SetStyleEffect(string MainDevice, EnumStyle style, byte[] In_ColorValue)
        {
            for (int i = 0; i < Array_Storyboard.Length; i++)
                if (Array_Storyboard[i] != null) Array_Storyboard[i].Stop(); //清除Storyboard, 避免GPU持續動作

            // Alpha for the brushes below: {0,0,0} becomes ARGB(0,0,0,0), fully transparent, while
            // {0,128,255} becomes ARGB(255,0,128,255), opaque.
            byte temp = 255;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0) temp = 0;

            // Every overlay is hidden first, so each case below only has to reveal its own shape.
            // Without this, the previous effect's shape would stay on screen.
            Rainbow_x1.Visibility = Visibility.Hidden;
            Meteor_x1.Visibility = Visibility.Hidden;
            Stack_x1.Visibility = Visibility.Hidden;
            Planetary_x1.Visibility = Visibility.Hidden;
            DoubleMeteor_x1.Visibility = Visibility.Hidden;
            Energy_x1.Visibility = Visibility.Hidden;
            Blink_x1.Visibility = Visibility.Hidden;
            Clock_x1.Visibility = Visibility.Hidden;
            ColorPulse_x1.Visibility = Visibility.Hidden;
            ColorShift_x1.Visibility = Visibility.Hidden;
            ColorWave_x1.Visibility = Visibility.Hidden;
            Marquee_x1.Visibility = Visibility.Hidden;
            RainbowWave_x1.Visibility = Visibility.Hidden;
            Visor_x1.Visibility = Visibility.Hidden;
            // path_for_Andy is the base shape. It is shown and marked "Stop" on every call, and
            // stays that way when MainDevice differs or no case matches.
            path_for_Andy.Visibility = Visibility.Visible;
            path_for_Andy.Tag = "Stop";
            System.Threading.Thread.Sleep(SleepTime);

            string key = "Animation";
            // Exact, case-sensitive comparison. Any other value, including null, leaves only the
            // reset state.
            if (MainDevice == "VID_1462&PID_3FA4")
            {
                // There is no default branch. A style not listed here keeps path_for_Andy visible
                // with Tag "Stop" and starts no storyboard.
                switch (style)
                {
                    case EnumStyle.Off:
                    case EnumStyle.NoAnimation:
                    case EnumStyle.Breathing:
                    case EnumStyle.Flashing:
                    case EnumStyle.Doubleflashing:
                        // Key is "Animation_" plus the enum name, e.g. Flashing gives
                        // "Animation_Flashing". If no such Style exists, only the fill changes and
                        // Tag stays "Stop".
                        StyleResource = this.TryFindResource(key + "_" + style.ToString()) as Style;
                        path_for_Andy.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(temp, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource != null)
                        {
                            path_for_Andy.Style = StyleResource;
                            path_for_Andy.Tag = "Start";
                        }
                        break;
                    case EnumStyle.MusicPOP:
                    case EnumStyle.MusicRAP:
                    case EnumStyle.MusicPlay:
                        // MusicPOP, MusicRAP and MusicPlay all use "Animation_MusicPOP" and keep
                        // the existing fill.
                        StyleResource = this.TryFindResource(key + "_" + "MusicPOP") as Style;
                        if (StyleResource != null)
                        {
                            path_for_Andy.Style = StyleResource;
                            path_for_Andy.Tag = "Start";
                        }
                        break;
                    case EnumStyle.MusicJAZZ:
                    case EnumStyle.MusicMovie:
                        // MusicJAZZ and MusicMovie share "Animation_Music" and, unlike the other
                        // music cases, apply the supplied colour.
                        StyleResource = this.TryFindResource(key + "_" + "Music") as Style;
                        path_for_Andy.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(temp, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource != null)
                        {
                            path_for_Andy.Style = StyleResource;
                            path_for_Andy.Tag = "Start";
                        }
                        break;
                    // From here on, most cases hide path_for_Andy and reveal one overlay, so only
                    // that overlay's storyboard is visible.
                    case EnumStyle.Default:
                    case EnumStyle.Rainbow:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        Rainbow_x1.Visibility = Visibility.Visible;
                        // Default and Rainbow share the colour-ring storyboard and ignore the
                        // supplied colour.
                        Array_Storyboard[0] = this.TryFindResource("Animations_ColorRing") as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                        break;
                    case EnumStyle.Meteor:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        Meteor_x1.Visibility = Visibility.Visible;
                        Meteor_x1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(temp, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        // Storyboard keys take the "Animations_" prefix, e.g. Meteor gives
                        // "Animations_Meteor". A missing resource leaves the slot null, so nothing
                        // animates.
                        Array_Storyboard[0] = TryFindResource(key + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                        break;
                    case EnumStyle.Stack:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        Stack_x1.Visibility = Visibility.Visible;
                        Stack_x1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(temp, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = TryFindResource(key + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                        break;
                    case EnumStyle.JCORSAIR_Marquee:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        Marquee_x1.Visibility = Visibility.Visible;
                        Marquee_x1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(temp, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = TryFindResource(key + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                        break;
                    // Lightning keeps path_for_Andy visible, reveals no overlay and sets no fill,
                    // and runs "Animations_Lightning_0".
                    case EnumStyle.Lightning:
                        Array_Storyboard[0] = TryFindResource(key + "s_" + style.ToString() + "_0") as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                        break;
                    case EnumStyle.Energy:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        Energy_x1.Visibility = Visibility.Visible;
                        // The colour goes to Energy_x1_Andy while the visibility switch is on
                        // Energy_x1.
                        Energy_x1_Andy.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(temp, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = TryFindResource(key + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                        break;
                    // Planetary and the cases after it reveal their overlay and start its
                    // storyboard without applying the supplied colour.
                    case EnumStyle.Planetary:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        Planetary_x1.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = TryFindResource(key + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                        break;
                    case EnumStyle.DoubleMeteor:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        DoubleMeteor_x1.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = TryFindResource(key + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                        break;
                    // The JCORSAIR_ keys keep the full enum name, e.g.
                    // "Animations_JCORSAIR_Blink".
                    case EnumStyle.JCORSAIR_Blink:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        Blink_x1.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = TryFindResource(key + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                        break;
                    case EnumStyle.JCORSAIR_Clock:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        Clock_x1.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = TryFindResource(key + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                        break;
                    case EnumStyle.JCORSAIR_ColorPulse:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        ColorPulse_x1.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = TryFindResource(key + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                        break;
                    case EnumStyle.JCORSAIR_ColorShift:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        ColorShift_x1.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = TryFindResource(key + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                        break;
                    case EnumStyle.JCORSAIR_ColorWave:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        ColorWave_x1.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = TryFindResource(key + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                        break;
                    case EnumStyle.JCORSAIR_RainbowWave:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        RainbowWave_x1.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = TryFindResource(key + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                        break;
                    // Visor is the last listed style. Anything after it in the enum falls through
                    // to the reset state described above.
                    case EnumStyle.JCORSAIR_Visor:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        Visor_x1.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = TryFindResource(key + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                        break;
                }
            }
        }
    }
}
