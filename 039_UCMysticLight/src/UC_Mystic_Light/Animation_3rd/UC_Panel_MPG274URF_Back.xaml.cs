/*
 * A WPF panel shows a picture of the back of one monitor model, with an overlay that previews the
 * selected lighting effect in the chosen color. The constructor loads the background picture from
 * a fixed folder under Program Files (x86). Each SetStyleEffect call first stops the storyboard
 * kept from the previous call and hides every effect element. It then either restyles the plain
 * path shape or shows one effect element and starts a storyboard looked up by name. Only one
 * device identifier gets an effect; for any other identifier the panel just shows the plain shape.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows;
using System.Threading;
using System.IO;
using System.Collections.Generic;
using System.Windows.Media.Imaging;

namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UC_Panel_MPG274URF_Back : UserControl
    {
        /// <summary>
        /// The last Style found by SetStyleEffect. It is overwritten on every lookup, including
        /// with null when no resource matches.
        /// </summary>
        private Style StyleResource;
        /// <summary>
        /// Has one slot, which holds the storyboard started by the latest call. The next call stops
        /// it before picking a new effect, so at most one storyboard runs here at a time.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[1];
        /// <summary>
        /// Pause in milliseconds, taken on the calling thread after the effects are switched off.
        /// </summary>
        private Int32 SleepTime = 10;

        /// <summary>
        /// Creates the XAML elements first, because the image element bg must exist before the
        /// picture is assigned to it.
        /// </summary>
        public UC_Panel_MPG274URF_Back()
        {
            InitializeComponent();

            // Any failure is swallowed, for example a missing file or a bad path. In that case bg
            // keeps whatever source the XAML gave it.
            try
            {
                BitmapImage bitmap_Device_Copy = new BitmapImage();
                bitmap_Device_Copy.BeginInit();
                // OnLoad makes the bitmap read the whole file during EndInit, so the file is not
                // held open afterwards.
                bitmap_Device_Copy.CacheOption = BitmapCacheOption.OnLoad;
                bitmap_Device_Copy.UriSource = new System.Uri(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\MSI\\MSI Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_Monitor", "MPG274URFQD_2D2.png"));
                bitmap_Device_Copy.EndInit();

                bg.Source = bitmap_Device_Copy;
            }
            catch
            {

            }
        }


        /// <summary>
        /// In_ColorValue must hold at least three bytes (red, green, blue). They are read before
        /// the device check, so a shorter array throws even for a device that is not handled.
        /// Resource lookups are built from the style's enum name: "Animation_" plus the name for
        /// Styles on the plain shape, and "Animations_" plus the name for storyboards.
        /// </summary>
        public void SetStyleEffect(string MainDevice, EnumStyle style, Byte[] In_ColorValue)
        {
            Byte Opacity;

            // Stops the previous storyboard before any element is hidden or restyled. A null slot
            // is skipped; a slot is null before the first started effect or when the last lookup
            // found nothing.
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null)
                {
                    Array_Storyboard[i].Stop();
                }
            }


            // Pure black counts as "off" and becomes a fully transparent brush. For example, (255,
            // 0, 0) gives alpha 0xFF (opaque red), while (0, 0, 0) gives alpha 0x00.
            Opacity = 0xFF;
            if (In_ColorValue[0] == 0x00 && In_ColorValue[1] == 0x00 && In_ColorValue[2] == 0x00)
            {
                Opacity = 0x00;
            }


            //關閉全部區域
            Rainbow_x1.Visibility = Visibility.Hidden;
            // Hidden still keeps each element's layout space, so hiding and showing effects does
            // not change where things are placed.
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
            Pop_x1.Visibility = Visibility.Hidden;
            Rap_x1.Visibility = Visibility.Hidden;
            Movie_x1.Visibility = Visibility.Hidden;



            // Starts from the plain shape, visible and tagged "Stop". Branches that find a Style
            // change the tag to "Start", and storyboard branches hide the shape again.
            path_for_Andy.Visibility = Visibility.Visible;
            path_for_Andy.Tag = "Stop";
            //停止執行中的動畫
            Thread.Sleep(this.SleepTime);


            String ResourceString = "Animation";

            // Any other identifier leaves only the plain shape showing, with its earlier Fill and
            // Style, and starts no storyboard.
            if (MainDevice == "VID_1462&PID_3FA4")
            {
                switch (style)
                {
                    // These two styles change nothing further. The plain shape stays visible with
                    // its previous Fill and Style, tagged "Stop".
                    case EnumStyle.Wave:
                    case EnumStyle.JCORSAIR_Rainbow:
                        break;
                    case EnumStyle.Off:
                    case EnumStyle.NoAnimation:
                    case EnumStyle.Breathing:
                    case EnumStyle.Flashing:
                    case EnumStyle.Doubleflashing:
                        // For example, Breathing looks up "Animation_Breathing". The Fill below is
                        // set even when no Style is found, but the tag then stays "Stop" and the
                        // old Style remains.
                        StyleResource = TryFindResource(ResourceString + "_" + style.ToString()) as Style;
                        path_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource != null)
                        {
                            path_for_Andy.Style = StyleResource;
                            path_for_Andy.Tag = "Start";
                        }
                        break;
                    // All three music styles share the MusicPOP Style and do not touch the Fill,
                    // so the shape keeps its last color.
                    case EnumStyle.MusicPOP:
                    case EnumStyle.MusicRAP:
                    case EnumStyle.MusicPlay:
                        StyleResource = TryFindResource(ResourceString + "_" + "MusicPOP") as Style;
                        if (StyleResource != null)
                        {
                            path_for_Andy.Style = StyleResource;
                            path_for_Andy.Tag = "Start";
                        }
                        break;
                    case EnumStyle.MusicJAZZ:
                    case EnumStyle.MusicMovie:
                        // JAZZ and Movie share the plain "Animation_Music" Style, and unlike the
                        // POP group they apply the chosen color.
                        StyleResource = TryFindResource(ResourceString + "_" + "Music") as Style;
                        path_for_Andy.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource != null)
                        {
                            path_for_Andy.Style = StyleResource;
                            path_for_Andy.Tag = "Start";
                        }
                        break;
                    // Default and Rainbow ignore the color and run the shared color-ring
                    // storyboard on the rainbow element.
                    case EnumStyle.Default:
                    case EnumStyle.Rainbow:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        Rainbow_x1.Visibility = Visibility.Visible;
                        this.Array_Storyboard[0] = TryFindResource("Animations_ColorRing") as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                        {
                            this.Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.Meteor:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        Meteor_x1.Visibility = Visibility.Visible;
                        Meteor_x1.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        // Storyboard names add an "s" to the prefix. For example, Meteor resolves
                        // to "Animations_Meteor". If the lookup fails, the slot becomes null and
                        // the element is shown without motion.
                        this.Array_Storyboard[0] = TryFindResource(ResourceString + "s_" + style.ToString()) as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                        {
                            this.Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.Stack:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        Stack_x1.Visibility = Visibility.Visible;
                        Stack_x1.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.Array_Storyboard[0] = TryFindResource(ResourceString + "s_" + style.ToString()) as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                        {
                            this.Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.JCORSAIR_Marquee:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        Marquee_x1.Visibility = Visibility.Visible;
                        Marquee_x1.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.Array_Storyboard[0] = TryFindResource(ResourceString + "s_" + style.ToString()) as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                        {
                            this.Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.Lightning:
                        // Lightning neither hides the plain shape nor shows an effect element. It
                        // only starts the storyboard named with a "_0" suffix
                        // ("Animations_Lightning_0").
                        this.Array_Storyboard[0] = TryFindResource(ResourceString + "s_" + style.ToString() + "_0") as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                        {
                            this.Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.Energy:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        Energy_x1.Visibility = Visibility.Visible;
                        // The color goes to a child shape of the energy element, not to the energy
                        // element itself that was made visible above.
                        Energy_x1_Andy.Fill = new SolidColorBrush(Color.FromArgb(Opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.Array_Storyboard[0] = TryFindResource(ResourceString + "s_" + style.ToString()) as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                        {
                            this.Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.Planetary:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        Planetary_x1.Visibility = Visibility.Visible;
                        // Planetary and the styles below it do not apply In_ColorValue. Their look
                        // comes entirely from the storyboard and the XAML.
                        this.Array_Storyboard[0] = TryFindResource(ResourceString + "s_" + style.ToString()) as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                        {
                            this.Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.DoubleMeteor:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        DoubleMeteor_x1.Visibility = Visibility.Visible;
                        this.Array_Storyboard[0] = TryFindResource(ResourceString + "s_" + style.ToString()) as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                        {
                            this.Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.JCORSAIR_Blink:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        Blink_x1.Visibility = Visibility.Visible;
                        this.Array_Storyboard[0] = TryFindResource(ResourceString + "s_" + style.ToString()) as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                        {
                            this.Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.JCORSAIR_Clock:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        Clock_x1.Visibility = Visibility.Visible;
                        this.Array_Storyboard[0] = TryFindResource(ResourceString + "s_" + style.ToString()) as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                        {
                            this.Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.JCORSAIR_ColorPulse:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        ColorPulse_x1.Visibility = Visibility.Visible;
                        this.Array_Storyboard[0] = TryFindResource(ResourceString + "s_" + style.ToString()) as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                        {
                            this.Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.JCORSAIR_ColorShift:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        ColorShift_x1.Visibility = Visibility.Visible;
                        this.Array_Storyboard[0] = TryFindResource(ResourceString + "s_" + style.ToString()) as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                        {
                            this.Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.JCORSAIR_ColorWave:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        ColorWave_x1.Visibility = Visibility.Visible;
                        this.Array_Storyboard[0] = TryFindResource(ResourceString + "s_" + style.ToString()) as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                        {
                            this.Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.JCORSAIR_RainbowWave:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        RainbowWave_x1.Visibility = Visibility.Visible;
                        // RainbowWave, like the other JCORSAIR effects here, is found by its full
                        // enum name after the "Animations_" prefix.
                        this.Array_Storyboard[0] = TryFindResource(ResourceString + "s_" + style.ToString()) as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                        {
                            this.Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.JCORSAIR_Visor:
                        path_for_Andy.Visibility = Visibility.Hidden;
                        Visor_x1.Visibility = Visibility.Visible;
                        // Visor is the last case listed. Any style value not named in the switch
                        // falls through with only the plain shape visible.
                        this.Array_Storyboard[0] = TryFindResource(ResourceString + "s_" + style.ToString()) as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                        {
                            this.Array_Storyboard[0].Begin();
                        }
                        break;
                }
            }


        }
    }
}
