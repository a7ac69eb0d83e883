/*
 * A WPF preview control that draws a device picture and plays lighting effects over it. The
 * constructor loads the picture from a fixed folder under Program Files (x86). SetStyleEffect then
 * switches effects: each call stops whatever storyboard the previous call started, hides the
 * shared overlays, sets fill colours for the chosen style and starts one storyboard looked up by
 * resource key. For Wave and Radar, the key also depends on the static direction value in
 * Multimedia, so that value must be set before the call for the preview to match it.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UC_Panel_VERSA_WIRELESS_MLG_EDITION : UserControl
    {
        /// <summary>
        /// Holds the storyboard started by the last SetStyleEffect call so the next call can stop
        /// it. It has one slot because every style starts at most one storyboard. Off and Steady
        /// leave the old reference in place, and stopping it again on a later call does no harm.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[1];

        public UC_Panel_VERSA_WIRELESS_MLG_EDITION()
        {
            InitializeComponent();
            try
            {
                // CacheOption OnLoad decodes the whole file during EndInit, so the image file is
                // not held open afterwards.
                var bitmap = new BitmapImage();
                bitmap.BeginInit();
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                // The folder path is concatenated with a backslash first, and Path.Combine then
                // appends the file name.
                bitmap.UriSource = new Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\MSI Center\Mystic Light\Images\MiddleZone\Style_Button_Mouse", "VERSA_WIRELESS_MLG_EDITION.png"));
                bitmap.EndInit();
                // If the file is missing or unreadable, EndInit throws before this assignment, so
                // the control shows no device image and the error is only logged.
                Image_Deivce.Source = bitmap;
            }
            catch (Exception ex)
            {
                // The log entry is prefixed with this source file's name, taken from the current
                // stack frame, and the constructor's method name.
                DataCenter.Log_Writer.WriteErrLog(Path.GetFileName(new StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// In_ColorValue is read as red, green and blue at indices 0, 1 and 2. The Off, ColorCycle,
        /// Wave, Dance and rainbow paths never read it, so only Steady, Breath, Reactive and
        /// non-rainbow Radar need at least three bytes. bRainbowMode is only consulted by Reactive
        /// and Radar.
        /// </summary>
        public void SetStyleEffect(string MainDevice, EnumStyle style, byte[] In_ColorValue, bool bRainbowMode = false)
        {
            // Stopping every stored storyboard first keeps the previous animation from running on
            // top of the new style. Null slots, which come from no earlier call or a missing
            // resource, are skipped.
            for (int index = 0; index < Array_Storyboard.Length; ++index)
            {
                Storyboard storyboard = Array_Storyboard[index];
                if (storyboard != null)
                    storyboard.Stop();
            }
            // 255 is used as the alpha of every fill, making all colours fully opaque.
            byte B = byte.MaxValue;
            // These three overlays are hidden for every style, so each case must make visible only
            // what it needs. For example, only Reactive shows the click hint.
            Steady.Visibility = Visibility.Hidden;
            textBlock.Visibility = Visibility.Hidden;
            mouse_click.Visibility = Visibility.Hidden;
            switch (style)
            {
                case EnumStyle.Off:
                    // Off paints the three steady zones black and shows them, rather than hiding
                    // them, so the device appears unlit.
                    Steady_right.Fill = new SolidColorBrush(Color.FromArgb(B, 0, 0, 0));
                    Steady_dragon.Fill = new SolidColorBrush(Color.FromArgb(B, 0, 0, 0));
                    Steady_left.Fill = new SolidColorBrush(Color.FromArgb(B, 0, 0, 0));
                    Steady.Visibility = Visibility.Visible;
                    textBlock.Visibility = Visibility.Hidden;
                    mouse_click.Visibility = Visibility.Hidden;
                    return;
                // NoAnimation is previewed the same way as Steady: one colour on all three zones,
                // with no storyboard.
                case EnumStyle.NoAnimation:
                case EnumStyle.Steady:
                    Steady_right.Fill = new SolidColorBrush(Color.FromArgb(B, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Steady_dragon.Fill = new SolidColorBrush(Color.FromArgb(B, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Steady_left.Fill = new SolidColorBrush(Color.FromArgb(B, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Steady.Visibility = Visibility.Visible;
                    return;
                case EnumStyle.Breath:
                    Breath_right.Fill = new SolidColorBrush(Color.FromArgb(B, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Breath_dragon.Fill = new SolidColorBrush(Color.FromArgb(B, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Breath_left.Fill = new SolidColorBrush(Color.FromArgb(B, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    // TryFindResource returns null when the key is absent. The null check then
                    // leaves nothing running instead of throwing.
                    Array_Storyboard[0] = TryFindResource("Animation_Breath") as Storyboard;
                    if (Array_Storyboard[0] != null)
                        Array_Storyboard[0].Begin();
                    return;
                case EnumStyle.ColorCycle:
                    // ColorCycle takes no colour input; its colours come entirely from the
                    // storyboard resource.
                    Array_Storyboard[0] = TryFindResource("Animation_ColorCycle") as Storyboard;
                    if (Array_Storyboard[0] != null)
                        Array_Storyboard[0].Begin();
                    return;
                case EnumStyle.Wave:
                    // Wave uses direction values 0 to 3, mapping them to left-to-right,
                    // right-to-left, top-to-bottom and bottom-to-top. Any other value starts no
                    // animation, and since the overlays are already hidden the preview stays
                    // empty.
                    switch (Multimedia.VERSA_WIRELESS_MLG_EDITION_Direction)
                    {
                        case 0:
                            Array_Storyboard[0] = TryFindResource("Animation_Wave_LtoR") as Storyboard;
                            if (Array_Storyboard[0] != null)
                                Array_Storyboard[0].Begin();
                            return;
                        case 1:
                            Array_Storyboard[0] = TryFindResource("Animation_Wave_RtoL") as Storyboard;
                            if (Array_Storyboard[0] != null)
                                Array_Storyboard[0].Begin();
                            return;
                        case 2:
                            Array_Storyboard[0] = TryFindResource("Animation_Wave_TtoB") as Storyboard;
                            if (Array_Storyboard[0] != null)
                                Array_Storyboard[0].Begin();
                            return;
                        case 3:
                            Array_Storyboard[0] = TryFindResource("Animation_Wave_BtoT") as Storyboard;
                            if (Array_Storyboard[0] != null)
                                Array_Storyboard[0].Begin();
                            return;
                        default:
                            return;
                    }
                case EnumStyle.Reactive:
                    textBlock.Visibility = Visibility.Visible;
                    mouse_click.Visibility = Visibility.Visible;
                    // In rainbow mode the chosen colour is ignored, and the Reactive fill keeps
                    // whatever it was last set to.
                    if (bRainbowMode)
                    {
                        Array_Storyboard[0] = TryFindResource("Animation_Reactive_R") as Storyboard;
                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                        return;
                    }
                    Reactive.Fill = new SolidColorBrush(Color.FromArgb(B, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Array_Storyboard[0] = TryFindResource("Animation_Reactive") as Storyboard;
                    if (Array_Storyboard[0] != null)
                        Array_Storyboard[0].Begin();
                    return;
                case EnumStyle.Dance:
                    Array_Storyboard[0] = TryFindResource("Animation_Dance") as Storyboard;
                    if (Array_Storyboard[0] != null)
                        Array_Storyboard[0].Begin();
                    return;
                case EnumStyle.Radar:
                    // Radar accepts direction values 0 to 4. Its first two are the reverse of
                    // Wave's: 0 selects right-to-left and 1 selects left-to-right. A value such as
                    // 5 returns without starting anything.
                    if (bRainbowMode)
                    {
                        switch (Multimedia.VERSA_WIRELESS_MLG_EDITION_Direction)
                        {
                            case 0:
                                Array_Storyboard[0] = TryFindResource("Animation_Radar_Rainbow_RtoL") as Storyboard;
                                if (Array_Storyboard[0] != null)
                                    Array_Storyboard[0].Begin();
                                return;
                            case 1:
                                Array_Storyboard[0] = TryFindResource("Animation_Radar_Rainbow_LtoR") as Storyboard;
                                if (Array_Storyboard[0] != null)
                                    Array_Storyboard[0].Begin();
                                return;
                            case 2:
                                // The rainbow key uses an underscore in LR_RL, while the
                                // single-colour key uses a hyphen. The keys must match the
                                // resource names exactly, or the lookup fails silently.
                                Array_Storyboard[0] = TryFindResource("Animation_Radar_Rainbow_LR_RL") as Storyboard;
                                if (Array_Storyboard[0] != null)
                                    Array_Storyboard[0].Begin();
                                return;
                            case 3:
                                Array_Storyboard[0] = TryFindResource("Animation_Radar_Rainbow_TtoB") as Storyboard;
                                if (Array_Storyboard[0] != null)
                                    Array_Storyboard[0].Begin();
                                return;
                            case 4:
                                Array_Storyboard[0] = TryFindResource("Animation_Radar_Rainbow_BtoT") as Storyboard;
                                if (Array_Storyboard[0] != null)
                                    Array_Storyboard[0].Begin();
                                return;
                            default:
                                return;
                        }
                    }
                    else
                    {
                        // All three Radar shapes get the colour regardless of direction, so
                        // switching direction later does not require refilling them.
                        Radar.Fill = new SolidColorBrush(Color.FromArgb(B, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Radar_LR_RL.Fill = new SolidColorBrush(Color.FromArgb(B, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Radar_TB.Fill = new SolidColorBrush(Color.FromArgb(B, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        switch (Multimedia.VERSA_WIRELESS_MLG_EDITION_Direction)
                        {
                            case 0:
                                Array_Storyboard[0] = TryFindResource("Animation_Radar_RtoL") as Storyboard;
                                if (Array_Storyboard[0] != null)
                                    Array_Storyboard[0].Begin();
                                return;
                            case 1:
                                Array_Storyboard[0] = TryFindResource("Animation_Radar_LtoR") as Storyboard;
                                if (Array_Storyboard[0] != null)
                                    Array_Storyboard[0].Begin();
                                return;
                            case 2:
                                Array_Storyboard[0] = TryFindResource("Animation_Radar_LR-RL") as Storyboard;
                                if (Array_Storyboard[0] != null)
                                    Array_Storyboard[0].Begin();
                                return;
                            case 3:
                                Array_Storyboard[0] = TryFindResource("Animation_Radar_TtoB") as Storyboard;
                                if (Array_Storyboard[0] != null)
                                    Array_Storyboard[0].Begin();
                                return;
                            case 4:
                                Array_Storyboard[0] = TryFindResource("Animation_Radar_BtoT") as Storyboard;
                                if (Array_Storyboard[0] != null)
                                    Array_Storyboard[0].Begin();
                                return;
                            default:
                                return;
                        }
                    }
                // Any style not listed, for example a new enum value, leaves the previous
                // animation stopped and every overlay hidden.
                default:
                    return;
            }
        }
    }
}
