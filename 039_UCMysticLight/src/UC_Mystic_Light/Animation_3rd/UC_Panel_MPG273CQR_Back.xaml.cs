/*
 * Drives the back-panel preview for one device identifier. SetStyleEffect stops the storyboard
 * started by the previous call, hides every effect panel, shows the base path_for_Andy group and
 * tags its two paths "Stop", then applies the chosen effect. Static and music styles restyle and
 * recolour path_for_Andy1 and path_for_Andy2 through Style resources. The other effects hide
 * path_for_Andy, show one _x2 panel and start a Storyboard resource. Between calls the only
 * carried state is the storyboard kept in Array_Storyboard, which the next call stops first, plus
 * whatever fill or style earlier calls left on the paths. For any MainDevice other than
 * "VID_1462&PID_3FA4", no inner switch matches and only the reset runs.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Threading;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_MPG273CQR_Back.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UC_Panel_MPG273CQR_Back : UserControl
    {
        /// <summary>
        /// Holds the one storyboard started by the last call so the next call's stop loop can halt
        /// it. It stays null until a storyboard effect runs, and a lookup that finds nothing
        /// overwrites it with null.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[1];
        /// <summary>
        /// Holds the last Style looked up by SetStyleEffect. It is read only within the same call
        /// that assigns it.
        /// </summary>
        Style StyleResource;
        /// <summary>
        /// Number of milliseconds the calling thread is blocked between the reset and the new
        /// effect.
        /// </summary>
        int SleepTime = 10;

        public UC_Panel_MPG273CQR_Back()
        {
            this.InitializeComponent();
        }

        //Effect 적용
        public void SetStyleEffect(string MainDevice, EnumStyle style, byte[] In_ColorValue)
        {
            // In_ColorValue must hold at least three bytes, read as red, green and blue at indices
            // 0, 1 and 2. A shorter array throws right after the previous storyboard is stopped,
            // before any panel is touched.
            byte ByteAlphaChannel;

            //1. 동작중인 애니메이션은 모두 중지
            for (int c_Storyboard = 0; c_Storyboard < Array_Storyboard.Length; c_Storyboard++)
                if (Array_Storyboard[c_Storyboard] != null)
                    Array_Storyboard[c_Storyboard].Stop();

            // Pure black means off. {0,0,0} gives alpha 0, so every fill built below is fully
            // transparent. Any other colour, such as {255,0,0} or even {1,0,0}, stays fully opaque
            // at 255.
            ByteAlphaChannel = 255;
            if ((In_ColorValue[0] == 0) && (In_ColorValue[1] == 0) && (In_ColorValue[2] == 0))
                ByteAlphaChannel = 0;

            //모든 컨트롤을 숨김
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
            // The base group is shown again on every call. Only cases that use their own panel
            // hide it, so it is what the static, music, Wave and Lightning styles leave on screen.
            path_for_Andy.Visibility = System.Windows.Visibility.Visible;
            // Both paths are tagged "Stop" before any case runs, and a case sets "Start" only once
            // a Style is found. After a call, Tag therefore reads "Start" exactly when a style was
            // applied in that call. Styles set by earlier calls are not removed here.
            path_for_Andy1.Tag = "Stop";
            path_for_Andy2.Tag = "Stop";

            // Blocks the calling thread for SleepTime (10 ms) after the reset and before the new
            // effect is applied.
            Thread.Sleep(SleepTime);

            // A style with no case in this switch leaves only the reset state in place.
            switch (style)
            {
                // Wave makes no change beyond the reset for this device. path_for_Andy stays
                // visible with its earlier fill and style, and both paths stay tagged "Stop".
                case EnumStyle.Wave:
                    switch (MainDevice)
                    {
                        case "VID_1462&PID_3FA4":
                            break;
                    }
                break;
                // These five styles share one path. The resource key is built from the enum name,
                // so Breathing looks up "Animation_Breathing". The colour is written to both paths
                // even when no such Style exists.
                case EnumStyle.Off:
                case EnumStyle.NoAnimation:
                case EnumStyle.Breathing:
                case EnumStyle.Flashing:
                case EnumStyle.Doubleflashing:
                        switch (MainDevice)
                    {
                        case "VID_1462&PID_3FA4":
                            StyleResource = this.TryFindResource("Animation" + "_" + style.ToString()) as Style;

                            path_for_Andy1.Fill = new SolidColorBrush(Color.FromArgb(ByteAlphaChannel, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            path_for_Andy2.Fill = new SolidColorBrush(Color.FromArgb(ByteAlphaChannel, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            // TryFindResource returns null for a missing key, and the as-cast
                            // returns null for a resource that is not a Style. In either case the
                            // paths keep their previous Style and stay tagged "Stop".
                            if (StyleResource != null)
                            {
                                path_for_Andy1.Style = StyleResource;
                                path_for_Andy2.Style = StyleResource;

                                path_for_Andy1.Tag = "Start";
                                path_for_Andy2.Tag = "Start";
                            }
                            break;
                    }
                    break;

                // All three music styles share the "Animation_MusicPOP" Style. No fill is written
                // here, so the paths keep the colour left by an earlier call.
                case EnumStyle.MusicPOP: 
                case EnumStyle.MusicRAP: 
                case EnumStyle.MusicPlay:
                    switch (MainDevice)
                    {
                        case "VID_1462&PID_3FA4":
                            StyleResource = this.TryFindResource("Animation" + "_" + "MusicPOP") as Style;

                            if (StyleResource != null)
                            {
                                path_for_Andy1.Style = StyleResource;
                                path_for_Andy2.Style = StyleResource;

                                path_for_Andy1.Tag = "Start";
                                path_for_Andy2.Tag = "Start";
                            }
                            break;
                    }
                    break;
                // JAZZ and Movie share the "Animation_Music" Style. Unlike the other music styles,
                // they recolour both paths with the requested colour.
                case EnumStyle.MusicJAZZ: 
                case EnumStyle.MusicMovie:
                    switch (MainDevice)
                    {
                        case "VID_1462&PID_3FA4":
                            StyleResource = this.TryFindResource("Animation" + "_" + "Music") as Style;


                            path_for_Andy1.Fill = new SolidColorBrush(Color.FromArgb(ByteAlphaChannel, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            path_for_Andy2.Fill = new SolidColorBrush(Color.FromArgb(ByteAlphaChannel, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            if (StyleResource != null)
                            {
                                path_for_Andy1.Style = StyleResource;
                                path_for_Andy2.Style = StyleResource;

                                path_for_Andy1.Tag = "Start";
                                path_for_Andy2.Tag = "Start";
                            }
                            break;
                    }
                    break;

                // Default and Rainbow show the Rainbow_x2 panel and start the
                // "Animations_ColorRing" storyboard. The requested colour is not used.
                case EnumStyle.Default:
                case EnumStyle.Rainbow:
                    switch (MainDevice)
                    {
                        case "VID_1462&PID_3FA4":
                            path_for_Andy.Visibility = System.Windows.Visibility.Hidden;
                            Rainbow_x2.Visibility = System.Windows.Visibility.Visible;

                            // Storing the storyboard in slot 0 is what lets the stop loop of the
                            // next call halt it.
                            Array_Storyboard[0] = this.TryFindResource("Animations_ColorRing") as Storyboard;
                            if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                            break;
                    }

                    break;
                // Meteor, Stack and JCORSAIR_Marquee colour the two child shapes of their panel,
                // then start the storyboard named "Animations_" plus the enum name, such as
                // "Animations_Meteor". With black input those shapes are transparent.
                case EnumStyle.Meteor: 
                    switch (MainDevice)
                    {
                        case "VID_1462&PID_3FA4":
                            path_for_Andy.Visibility = System.Windows.Visibility.Hidden;
                            Meteor_x2.Visibility = System.Windows.Visibility.Visible;


                            Meteor_x2_1.Fill = new SolidColorBrush(Color.FromArgb(ByteAlphaChannel, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Meteor_x2_2.Fill = new SolidColorBrush(Color.FromArgb(ByteAlphaChannel, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            
                            Array_Storyboard[0] = this.TryFindResource("Animations" + "_" + style.ToString()) as Storyboard;
                            if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                            break;
                    }
                break;
                case EnumStyle.Stack:
                    switch (MainDevice)
                    {
                        case "VID_1462&PID_3FA4":
                            path_for_Andy.Visibility = System.Windows.Visibility.Hidden;
                            Stack_x2.Visibility = System.Windows.Visibility.Visible;

                            
                            Stack_x2_1.Fill = new SolidColorBrush(Color.FromArgb(ByteAlphaChannel, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Stack_x2_2.Fill = new SolidColorBrush(Color.FromArgb(ByteAlphaChannel, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            
                            Array_Storyboard[0] = this.TryFindResource("Animations" + "_" + style.ToString()) as Storyboard;
                            if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                            break;
                    }
                break;

                // The enum name is used whole, so this case looks up
                // "Animations_JCORSAIR_Marquee".
                case EnumStyle.JCORSAIR_Marquee:
                    switch (MainDevice)
                    {
                        case "VID_1462&PID_3FA4":
                            path_for_Andy.Visibility = System.Windows.Visibility.Hidden;
                            Marquee_x2.Visibility = System.Windows.Visibility.Visible;


                            Marquee_x2_1.Fill = new SolidColorBrush(Color.FromArgb(ByteAlphaChannel, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Marquee_x2_2.Fill = new SolidColorBrush(Color.FromArgb(ByteAlphaChannel, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            Array_Storyboard[0] = this.TryFindResource("Animations" + "_" + style.ToString()) as Storyboard;
                            if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                            break;
                    }
                    break;

                // Lightning appends "_0" to its key, looking up "Animations_Lightning_0". It
                // neither hides path_for_Andy nor shows any _x2 panel, so the base group stays
                // visible while that storyboard runs.
                case EnumStyle.Lightning:
                    switch (MainDevice)
                    {
                        case "VID_1462&PID_3FA4":
                            Array_Storyboard[0] = this.TryFindResource("Animations" + "_" + style.ToString() + "_0") as Storyboard;
                            if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                            break;
                    }
                break;
                // Energy colours Energy_x2_Andy1 and Energy_x2_Andy2 before starting
                // "Animations_Energy".
                case EnumStyle.Energy:
                    switch (MainDevice)
                    {
                        case "VID_1462&PID_3FA4":
                            path_for_Andy.Visibility = System.Windows.Visibility.Hidden;
                            Energy_x2.Visibility = System.Windows.Visibility.Visible;

                            Energy_x2_Andy1.Fill = new SolidColorBrush(Color.FromArgb(ByteAlphaChannel, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Energy_x2_Andy2.Fill = new SolidColorBrush(Color.FromArgb(ByteAlphaChannel, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            Array_Storyboard[0] = this.TryFindResource("Animations" + "_" + style.ToString()) as Storyboard;
                            if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                            break;
                    }
                    break;
                // Planetary and DoubleMeteor, like the JCORSAIR_ styles from Blink to Visor below,
                // only swap panels and start the storyboard named after the enum. They ignore the
                // requested colour.
                case EnumStyle.Planetary: 
                    switch (MainDevice)
                    {
                        case "VID_1462&PID_3FA4":
                            path_for_Andy.Visibility = System.Windows.Visibility.Hidden;
                            Planetary_x2.Visibility = System.Windows.Visibility.Visible;


                            Array_Storyboard[0] = this.TryFindResource("Animations" + "_" + style.ToString()) as Storyboard;
                            if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                            break;
                    }
                    break;
                case EnumStyle.DoubleMeteor: 
                    switch (MainDevice)
                    {
                        case "VID_1462&PID_3FA4":
                            path_for_Andy.Visibility = System.Windows.Visibility.Hidden;
                            DoubleMeteor_x2.Visibility = System.Windows.Visibility.Visible;


                            Array_Storyboard[0] = this.TryFindResource("Animations" + "_" + style.ToString()) as Storyboard;
                            if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                            break;
                    }
                break;
                // The key keeps the enum's prefix, becoming "Animations_JCORSAIR_Blink". If the
                // resource is missing, the Blink_x2 panel is still shown but nothing animates.
                case EnumStyle.JCORSAIR_Blink:
                    switch (MainDevice)
                    {
                        case "VID_1462&PID_3FA4":
                            path_for_Andy.Visibility = System.Windows.Visibility.Hidden;
                            Blink_x2.Visibility = System.Windows.Visibility.Visible;

                            Array_Storyboard[0] = this.TryFindResource("Animations" + "_" + style.ToString()) as Storyboard;
                            if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                            break;
                    }
                    break;

                case EnumStyle.JCORSAIR_Clock:
                    switch (MainDevice)
                    {
                        case "VID_1462&PID_3FA4":
                            path_for_Andy.Visibility = System.Windows.Visibility.Hidden;
                            Clock_x2.Visibility = System.Windows.Visibility.Visible;

                            Array_Storyboard[0] = this.TryFindResource("Animations" + "_" + style.ToString()) as Storyboard;
                            if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                            break;
                    }
                    break;

                case EnumStyle.JCORSAIR_ColorPulse:
                    switch (MainDevice)
                    {
                        case "VID_1462&PID_3FA4":
                            path_for_Andy.Visibility = System.Windows.Visibility.Hidden;
                            ColorPulse_x2.Visibility = System.Windows.Visibility.Visible;

                            Array_Storyboard[0] = this.TryFindResource("Animations" + "_" + style.ToString()) as Storyboard;
                            if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                            break;
                    }
                    break;

                case EnumStyle.JCORSAIR_ColorShift:
                    switch (MainDevice)
                    {
                        case "VID_1462&PID_3FA4":
                            path_for_Andy.Visibility = System.Windows.Visibility.Hidden;
                            ColorShift_x2.Visibility = System.Windows.Visibility.Visible;

                            Array_Storyboard[0] = this.TryFindResource("Animations" + "_" + style.ToString()) as Storyboard;
                            if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                            break;
                    }
                    break;

                case EnumStyle.JCORSAIR_ColorWave:
                    switch (MainDevice)
                    {
                        case "VID_1462&PID_3FA4":
                            path_for_Andy.Visibility = System.Windows.Visibility.Hidden;
                            ColorWave_x2.Visibility = System.Windows.Visibility.Visible;

                            Array_Storyboard[0] = this.TryFindResource("Animations" + "_" + style.ToString()) as Storyboard;
                            if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                            break;
                    }
                    break;

                case EnumStyle.JCORSAIR_RainbowWave:
                    switch (MainDevice)
                    {
                        case "VID_1462&PID_3FA4":
                            path_for_Andy.Visibility = System.Windows.Visibility.Hidden;
                            RainbowWave_x2.Visibility = System.Windows.Visibility.Visible;

                            Array_Storyboard[0] = this.TryFindResource("Animations" + "_" + style.ToString()) as Storyboard;
                            if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                            break;
                    }
                    break;

                case EnumStyle.JCORSAIR_Visor:
                    switch (MainDevice)
                    {
                        case "VID_1462&PID_3FA4":
                            path_for_Andy.Visibility = System.Windows.Visibility.Hidden;
                            Visor_x2.Visibility = System.Windows.Visibility.Visible;

                            Array_Storyboard[0] = this.TryFindResource("Animations" + "_" + style.ToString()) as Storyboard;
                            if (Array_Storyboard[0] != null) Array_Storyboard[0].Begin();
                            break;
                    }
                    break;
            }
            
        }
    }
}
