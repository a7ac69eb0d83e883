/*
 * Previews a back-panel lighting effect. SetStyleEffect stops the storyboard left by the previous
 * call, hides every animated layer and shows the static path group. Then, only for one MainDevice
 * identifier, it either applies a XAML Style to the two static paths or reveals one animated layer
 * and starts a storyboard found in the resources. Resource keys are built from "Animation" plus a
 * suffix, so a style or storyboard missing from the resources makes that case do nothing visible.
 * The single storyboard slot is the only state that carries from one call to the next, which is
 * why each call stops it first.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_MPG343CQR_Back.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UC_Panel_MPG343CQR_Back : UserControl
    {
        /// <summary>
        /// Holds the storyboard started by the latest SetStyleEffect call; it has one slot and each
        /// animated case overwrites it, so only the last-started storyboard can be stopped by the
        /// next call.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[1];
        /// <summary>
        /// Milliseconds the calling thread is blocked in SetStyleEffect between resetting the
        /// layers and applying the new effect.
        /// </summary>
        private int SleepTime = 10;
        /// <summary>
        /// Last Style found by TryFindResource; only read within the same call that assigns it.
        /// </summary>
        private Style StyleResource;

        public UC_Panel_MPG343CQR_Back()
        {
            InitializeComponent();
        }

        /// <summary>
        /// In_ColorValue is read as red, green, blue at indices 0 to 2. A shorter array throws at
        /// the alpha check, but only after the previous storyboard has already been stopped. For
        /// any other MainDevice, the call still stops, resets and sleeps, then leaves path_for_Andy
        /// visible with both tags "Stop".
        /// </summary>
        public void SetStyleEffect(String MainDevice, EnumStyle style, byte[] In_ColorValue)
        {
            byte ALPHA;
            String ResourceKey;
            // Stopping first matters. Otherwise a storyboard started earlier would keep running
            // after a switch to a style that starts none, such as Breathing, since that case never
            // touches the slot.
            for (int iTemp = 0; iTemp < Array_Storyboard.Length; iTemp++)
            {
                if (Array_Storyboard[iTemp] != null)
                {
                    Array_Storyboard[iTemp].Stop();
                }
            }
            // Opaque unless all three channels are zero. {0,0,0} gives a fully transparent brush,
            // so black hides the shape, while {255,0,0} gives opaque red.
            ALPHA = 0XFF;
            if ((In_ColorValue[0] == 0) && (In_ColorValue[1] == 0) && (In_ColorValue[2] == 0))
            {
                ALPHA = 0x00;
            }
            // Hiding every _x2 layer here lets each case below reveal at most one of them without
            // tracking which layer was shown before.
            Rainbow_x2.Visibility = System.Windows.Visibility.Hidden;
            Meteor_x2.Visibility = System.Windows.Visibility.Hidden;
            Stack_x2.Visibility = System.Windows.Visibility.Hidden;
            Planetary_x2.Visibility = System.Windows.Visibility.Hidden;
            DoubleMeteor_x2.Visibility = System.Windows.Visibility.Hidden;
            Energy_x2.Visibility = System.Windows.Visibility.Hidden;
            Blink_x2.Visibility = System.Windows.Visibility.Hidden;
            Clock_x2.Visibility = System.Windows.Visibility.Hidden;
            ColorPulse_x2.Visibility = System.Windows.Visibility.Hidden;
            ColorShift_x2.Visibility = System.Windows.Visibility.Hidden;
            ColorWave_x2.Visibility = System.Windows.Visibility.Hidden;
            Marquee_x2.Visibility = System.Windows.Visibility.Hidden;
            RainbowWave_x2.Visibility = System.Windows.Visibility.Hidden;
            Visor_x2.Visibility = System.Windows.Visibility.Hidden;
            path_for_Andy.Visibility = System.Windows.Visibility.Visible;
            // Both tags are reset to "Stop" and only become "Start" below when a matching Style
            // resource is found.
            path_for_Andy1.Tag = "Stop";
            path_for_Andy2.Tag = "Stop";
            // Blocks the calling thread for SleepTime (10 ms) after the reset and before the new
            // effect is applied.
            System.Threading.Thread.Sleep(SleepTime);
            ResourceKey = "Animation";
            // Only this exact identifier string gets an effect; any other value keeps the reset
            // state set above.
            if (MainDevice == "VID_1462&PID_3FA4")
            {
                // A style that has no case here also ends with only the reset state: path_for_Andy
                // visible and both tags "Stop".
                switch (style)
                {
                    // Key is "Animation_" plus the enum name, e.g. Breathing gives
                    // "Animation_Breathing". Fill is set even when no Style is found, so the paths
                    // show the colour unanimated and keep whatever Style they had before.
                    case EnumStyle.NoAnimation:
                    case EnumStyle.Off:
                    case EnumStyle.Breathing:
                    case EnumStyle.Flashing:
                    case EnumStyle.Doubleflashing:
                        StyleResource = TryFindResource(ResourceKey + "_" + style.ToString()) as Style;
                        path_for_Andy1.Fill = new SolidColorBrush(Color.FromArgb(ALPHA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        path_for_Andy2.Fill = new SolidColorBrush(Color.FromArgb(ALPHA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource != null)
                        {
                            path_for_Andy1.Style = StyleResource;
                            path_for_Andy2.Style = StyleResource;
                            path_for_Andy1.Tag = "Start";
                            path_for_Andy2.Tag = "Start";
                        }
                        break;
                    // All three music variants share the "Animation_MusicPOP" Style. No Fill is
                    // set here, so the paths keep the brush from an earlier call.
                    case EnumStyle.MusicRAP:
                    case EnumStyle.MusicPOP:
                    case EnumStyle.MusicPlay:
                        StyleResource = TryFindResource(ResourceKey + "_" + EnumStyle.MusicPOP.ToString()) as Style;
                        if (StyleResource != null)
                        {
                            path_for_Andy1.Style = StyleResource;
                            path_for_Andy2.Style = StyleResource;
                            path_for_Andy1.Tag = "Start";
                            path_for_Andy2.Tag = "Start";
                        }
                        break;
                    // These two share the fixed key "Animation_Music" rather than a per-style key,
                    // and they do colour the paths.
                    case EnumStyle.MusicMovie:
                    case EnumStyle.MusicJAZZ:
                        StyleResource = TryFindResource(ResourceKey + "_Music") as Style;
                        path_for_Andy1.Fill = new SolidColorBrush(Color.FromArgb(ALPHA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        path_for_Andy2.Fill = new SolidColorBrush(Color.FromArgb(ALPHA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource != null)
                        {
                            path_for_Andy1.Style = StyleResource;
                            path_for_Andy2.Style = StyleResource;
                            path_for_Andy1.Tag = "Start";
                            path_for_Andy2.Tag = "Start";
                        }
                        break;
                    // Nothing is applied, so path_for_Andy stays visible with both tags "Stop".
                    case EnumStyle.Wave:
                    case EnumStyle.JCORSAIR_Rainbow:
                        break;
                    // Default and Rainbow share Rainbow_x2 and the fixed storyboard key
                    // "Animations_ColorRing"; the chosen colour is not used.
                    case EnumStyle.Default:
                    case EnumStyle.Rainbow:
                        path_for_Andy.Visibility = System.Windows.Visibility.Hidden;
                        Rainbow_x2.Visibility = System.Windows.Visibility.Visible;
                        Array_Storyboard[0] = TryFindResource("Animations_ColorRing") as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    // Storyboard keys from here on are "Animations_" plus the enum name, e.g.
                    // "Animations_Meteor". Both parts of the layer are coloured before the
                    // storyboard begins.
                    case EnumStyle.Meteor:
                        path_for_Andy.Visibility = System.Windows.Visibility.Hidden;
                        Meteor_x2.Visibility = System.Windows.Visibility.Visible;
                        Meteor_x2_1.Fill = new SolidColorBrush(Color.FromArgb(ALPHA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Meteor_x2_2.Fill = new SolidColorBrush(Color.FromArgb(ALPHA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = TryFindResource(ResourceKey + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    // Same pattern as Meteor, with the key "Animations_Stack".
                    case EnumStyle.Stack:
                        path_for_Andy.Visibility = System.Windows.Visibility.Hidden;
                        Stack_x2.Visibility = System.Windows.Visibility.Visible;
                        Stack_x2_1.Fill = new SolidColorBrush(Color.FromArgb(ALPHA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Stack_x2_2.Fill = new SolidColorBrush(Color.FromArgb(ALPHA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = TryFindResource(ResourceKey + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    // The enum name is used in full, giving "Animations_JCORSAIR_Marquee".
                    case EnumStyle.JCORSAIR_Marquee:
                        path_for_Andy.Visibility = System.Windows.Visibility.Hidden;
                        Marquee_x2.Visibility = System.Windows.Visibility.Visible;
                        Marquee_x2_1.Fill = new SolidColorBrush(Color.FromArgb(ALPHA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Marquee_x2_2.Fill = new SolidColorBrush(Color.FromArgb(ALPHA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = TryFindResource(ResourceKey + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    // The key gets a "_0" suffix, "Animations_Lightning_0". No visibility is
                    // changed, so path_for_Andy stays shown and no _x2 layer is revealed.
                    case EnumStyle.Lightning:
                        Array_Storyboard[0] = TryFindResource(ResourceKey + "s_" + style.ToString() + "_0") as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    // The Energy layer's two shapes are coloured, then "Animations_Energy" is
                    // started.
                    case EnumStyle.Energy:
                        path_for_Andy.Visibility = System.Windows.Visibility.Hidden;
                        Energy_x2.Visibility = System.Windows.Visibility.Visible;
                        Energy_x2_Andy1.Fill = new SolidColorBrush(Color.FromArgb(ALPHA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Energy_x2_Andy2.Fill = new SolidColorBrush(Color.FromArgb(ALPHA, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = TryFindResource(ResourceKey + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    // This and every remaining case set no Fill, so In_ColorValue has no effect on
                    // them. Each one reveals its layer and starts "Animations_" plus the enum
                    // name.
                    case EnumStyle.Planetary:
                        path_for_Andy.Visibility = System.Windows.Visibility.Hidden;
                        Planetary_x2.Visibility = System.Windows.Visibility.Visible;
                        Array_Storyboard[0] = TryFindResource(ResourceKey + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.DoubleMeteor:
                        path_for_Andy.Visibility = System.Windows.Visibility.Hidden;
                        DoubleMeteor_x2.Visibility = System.Windows.Visibility.Visible;
                        Array_Storyboard[0] = TryFindResource(ResourceKey + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    // The JCORSAIR prefix stays in the key, e.g. "Animations_JCORSAIR_Blink".
                    case EnumStyle.JCORSAIR_Blink:
                        path_for_Andy.Visibility = System.Windows.Visibility.Hidden;
                        Blink_x2.Visibility = System.Windows.Visibility.Visible;
                        Array_Storyboard[0] = TryFindResource(ResourceKey + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.JCORSAIR_Clock:
                        path_for_Andy.Visibility = System.Windows.Visibility.Hidden;
                        Clock_x2.Visibility = System.Windows.Visibility.Visible;
                        Array_Storyboard[0] = TryFindResource(ResourceKey + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.JCORSAIR_ColorPulse:
                        path_for_Andy.Visibility = System.Windows.Visibility.Hidden;
                        ColorPulse_x2.Visibility = System.Windows.Visibility.Visible;
                        Array_Storyboard[0] = TryFindResource(ResourceKey + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.JCORSAIR_ColorShift:
                        path_for_Andy.Visibility = System.Windows.Visibility.Hidden;
                        ColorShift_x2.Visibility = System.Windows.Visibility.Visible;
                        Array_Storyboard[0] = TryFindResource(ResourceKey + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.JCORSAIR_ColorWave:
                        path_for_Andy.Visibility = System.Windows.Visibility.Hidden;
                        ColorWave_x2.Visibility = System.Windows.Visibility.Visible;
                        Array_Storyboard[0] = TryFindResource(ResourceKey + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.JCORSAIR_RainbowWave:
                        path_for_Andy.Visibility = System.Windows.Visibility.Hidden;
                        RainbowWave_x2.Visibility = System.Windows.Visibility.Visible;
                        Array_Storyboard[0] = TryFindResource(ResourceKey + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.JCORSAIR_Visor:
                        path_for_Andy.Visibility = System.Windows.Visibility.Hidden;
                        Visor_x2.Visibility = System.Windows.Visibility.Visible;
                        Array_Storyboard[0] = TryFindResource(ResourceKey + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                }
            }
        }
    }
}
