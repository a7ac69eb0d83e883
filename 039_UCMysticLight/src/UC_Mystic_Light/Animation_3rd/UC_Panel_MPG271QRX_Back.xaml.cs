/*
 * Shows a picture of a monitor's back panel and plays a preview of a lighting effect over it. The
 * constructor loads the background picture from a folder under Program Files (x86). SetStyleEffect
 * stops the storyboard kept from the last call and hides every effect layer. For the one device
 * string it checks, it then either applies a resource Style to the main path or shows one effect
 * layer and begins a resource Storyboard. Array_Storyboard carries the started storyboard from one
 * call to the next so that it can be stopped.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Threading;


namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_MPG271QRX_Back.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_MPG271QRX_Back : UserControl
    {
        /// <summary>
        /// Holds the last Style looked up. It is only read within the same call that sets it.
        /// </summary>
        Style StyleResource;
        /// <summary>
        /// A single slot. Index 0 keeps the storyboard begun by the latest call, so the next
        /// SetStyleEffect can stop it. Cases that apply a Style do not overwrite the slot, so an
        /// older storyboard stays there and is stopped again on later calls.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[1];
        /// <summary>
        /// Milliseconds passed to Thread.Sleep in SetStyleEffect.
        /// </summary>
        int SleepTime = 10;

        public UC_Panel_MPG271QRX_Back()
        {
            InitializeComponent();
            // Any failure while building or loading the image is swallowed, so bg is left without
            // a source and the control still constructs.
            try
            {
                BitmapImage bi = new BitmapImage();
                bi.BeginInit();
                // OnLoad decodes the whole file during EndInit, so the image is read into memory
                // at that point.
                bi.CacheOption = BitmapCacheOption.OnLoad;
                // The folder text is joined to the Program Files (x86) path by plain
                // concatenation. Path.Combine then adds only the file name.
                bi.UriSource = new Uri(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\Mystic Light\Images\MiddleZone\Style_Button_Monitor", "MPG271QRX_2D2.png"));
                bi.EndInit();
                bg.Source = bi;
            }
            catch { }
        }

        /// <summary>
        /// Switches the preview to the given effect. In_ColorValue must hold at least three bytes,
        /// read as red, green and blue. Index 0 to 2 are read on every call, whatever the style, so
        /// a shorter array or null throws. Only the one MainDevice value compared below produces an
        /// effect.
        /// </summary>
        public void SetStyleEffect(string MainDevice, EnumStyle style, byte[] In_ColorValue)
        {
            // Stops whatever storyboard a previous call began, so two effects never run together.
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null)
                {
                    Array_Storyboard[i].Stop();
                }
            }
            // Alpha of every color brush built below. It is 255 unless all three channels are
            // zero, in which case the brush is fully transparent. For example, (0,0,0) gives alpha
            // 0 and the effect is invisible, while (0,0,1) gives alpha 255.
            byte EachColorB = 255;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                EachColorB = 0;
            }

            // Hides every effect layer so that at most one, chosen in the switch, is visible
            // afterwards.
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
            Pop_x1.Visibility = Visibility.Hidden;
            Rap_x1.Visibility = Visibility.Hidden;
            Movie_x1.Visibility = Visibility.Hidden;


            // Resets the main path to visible with Tag "Stop". Tag becomes "Start" only when a
            // Style is found and applied. Layer-based cases hide the path again.
            path_for_Velnefen.Visibility = Visibility.Visible;
            path_for_Velnefen.Tag = "Stop";
            // Blocks the calling thread for SleepTime milliseconds before the new effect is
            // chosen.
            Thread.Sleep(SleepTime);

            string AnimationKey = "Animation";

            // For any other device string nothing else happens. The path stays visible with Tag
            // "Stop" and keeps its previous Fill and Style.
            if (MainDevice == "VID_1462&PID_3FA4")
            {
                //Panel
                switch (style)
                {
                    // These five styles look up a Style named "Animation_" plus the enum name, for
                    // example "Animation_Breathing". Fill is set before the lookup, so a missing
                    // resource still leaves the new color on the path, with the old Style and Tag
                    // "Stop". Enum values not listed in this switch fall out the same way with no
                    // color change.
                    case EnumStyle.Off:
                    case EnumStyle.NoAnimation:
                    case EnumStyle.Breathing:
                    case EnumStyle.Flashing:
                    case EnumStyle.Doubleflashing:

                        StyleResource = this.TryFindResource(AnimationKey + "_" + style.ToString()) as Style;
                        path_for_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(EachColorB, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource != null)
                        {
                            path_for_Velnefen.Style = StyleResource;
                            path_for_Velnefen.Tag = "Start";
                            return;
                        }
                        break;
                    // All three music values share the "Animation_MusicPOP" Style and never set
                    // Fill, so the path keeps whatever color it had.
                    case EnumStyle.MusicPOP:
                    case EnumStyle.MusicRAP:
                    case EnumStyle.MusicPlay:

                        StyleResource = this.TryFindResource(AnimationKey + "_MusicPOP") as Style;
                        if (StyleResource != null)
                        {
                            path_for_Velnefen.Style = StyleResource;
                            path_for_Velnefen.Tag = "Start";
                            return;
                        }
                        break;
                    // Both values share the "Animation_Music" Style, with the color applied first
                    // as in the cases above.
                    case EnumStyle.MusicJAZZ:
                    case EnumStyle.MusicMovie:

                        StyleResource = this.TryFindResource(AnimationKey + "_Music") as Style;
                        path_for_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(EachColorB, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource != null)
                        {
                            path_for_Velnefen.Style = StyleResource;
                            path_for_Velnefen.Tag = "Start";
                            return;
                        }
                        break;
                    // Default and Rainbow ignore the color. They show the Rainbow layer and begin
                    // the fixed "Animations_ColorRing" storyboard.
                    case EnumStyle.Default:
                    case EnumStyle.Rainbow:

                        path_for_Velnefen.Visibility = Visibility.Hidden;
                        Rainbow_x1.Visibility = Visibility.Visible;

                        Array_Storyboard[0] = this.TryFindResource("Animations_ColorRing") as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    // From here the storyboard key is "Animations_" plus the enum name. For
                    // example, Meteor gives "Animations_Meteor". Enum names carrying a prefix keep
                    // it, so JCORSAIR_Marquee gives "Animations_JCORSAIR_Marquee". A missing
                    // resource leaves the layer visible but still, and slot 0 set to null.
                    case EnumStyle.Meteor:
                        path_for_Velnefen.Visibility = Visibility.Hidden;
                        Meteor_x1.Visibility = Visibility.Visible;
                        Meteor_x1.Fill = new SolidColorBrush(Color.FromArgb(EachColorB, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                        Array_Storyboard[0] = this.TryFindResource(AnimationKey + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    // Same pattern as Meteor, but the color goes to the Stack layer.
                    case EnumStyle.Stack:
                        path_for_Velnefen.Visibility = Visibility.Hidden;
                        Stack_x1.Visibility = Visibility.Visible;
                        Stack_x1.Fill = new SolidColorBrush(Color.FromArgb(EachColorB, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                        Array_Storyboard[0] = this.TryFindResource(AnimationKey + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    // Same pattern again, with the color applied to the Marquee layer.
                    case EnumStyle.JCORSAIR_Marquee:
                        path_for_Velnefen.Visibility = Visibility.Hidden;
                        Marquee_x1.Visibility = Visibility.Visible;
                        Marquee_x1.Fill = new SolidColorBrush(Color.FromArgb(EachColorB, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                        Array_Storyboard[0] = this.TryFindResource(AnimationKey + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    // Lightning neither hides the main path nor shows a layer. It only begins
                    // "Animations_Lightning_0", so the path stays visible with its previous Fill
                    // and Style.
                    case EnumStyle.Lightning:

                        Array_Storyboard[0] = this.TryFindResource(AnimationKey + "s_" + style.ToString() + "_0") as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.Energy:
                        path_for_Velnefen.Visibility = Visibility.Hidden;
                        Energy_x1.Visibility = Visibility.Visible;
                        // Here the color goes to a child element, Energy_x1_Velnefen, rather than
                        // to the Energy_x1 container that is made visible.
                        Energy_x1_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(EachColorB, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                        Array_Storyboard[0] = this.TryFindResource(AnimationKey + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    // Planetary and every case after it show their layer and begin its storyboard
                    // without using In_ColorValue. The alpha and RGB values therefore have no
                    // effect for these styles.
                    case EnumStyle.Planetary:
                        path_for_Velnefen.Visibility = Visibility.Hidden;
                        Planetary_x1.Visibility = Visibility.Visible;

                        Array_Storyboard[0] = this.TryFindResource(AnimationKey + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    // Same layer-and-storyboard pattern, with "Animations_DoubleMeteor" as the
                    // key.
                    case EnumStyle.DoubleMeteor:
                        path_for_Velnefen.Visibility = Visibility.Hidden;
                        DoubleMeteor_x1.Visibility = Visibility.Visible;

                        Array_Storyboard[0] = this.TryFindResource(AnimationKey + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    // Key is "Animations_JCORSAIR_Blink". As for every storyboard case, slot 0 is
                    // replaced even when the lookup returns null.
                    case EnumStyle.JCORSAIR_Blink:
                        path_for_Velnefen.Visibility = Visibility.Hidden;
                        Blink_x1.Visibility = Visibility.Visible;

                        Array_Storyboard[0] = this.TryFindResource(AnimationKey + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    // Shows the Clock layer. The storyboard key is built from the full enum name.
                    case EnumStyle.JCORSAIR_Clock:
                        path_for_Velnefen.Visibility = Visibility.Hidden;
                        Clock_x1.Visibility = Visibility.Visible;

                        Array_Storyboard[0] = this.TryFindResource(AnimationKey + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    // Shows the ColorPulse layer. Its storyboard is looked up by the full enum
                    // name.
                    case EnumStyle.JCORSAIR_ColorPulse:
                        path_for_Velnefen.Visibility = Visibility.Hidden;
                        ColorPulse_x1.Visibility = Visibility.Visible;

                        Array_Storyboard[0] = this.TryFindResource(AnimationKey + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    // Shows the ColorShift layer and begins the storyboard keyed by its full enum
                    // name.
                    case EnumStyle.JCORSAIR_ColorShift:
                        path_for_Velnefen.Visibility = Visibility.Hidden;
                        ColorShift_x1.Visibility = Visibility.Visible;

                        Array_Storyboard[0] = this.TryFindResource(AnimationKey + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    // Shows the ColorWave layer and begins the storyboard keyed by its full enum
                    // name.
                    case EnumStyle.JCORSAIR_ColorWave:
                        path_for_Velnefen.Visibility = Visibility.Hidden;
                        ColorWave_x1.Visibility = Visibility.Visible;

                        Array_Storyboard[0] = this.TryFindResource(AnimationKey + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    // Shows the RainbowWave layer and begins the storyboard keyed by its full enum
                    // name.
                    case EnumStyle.JCORSAIR_RainbowWave:
                        path_for_Velnefen.Visibility = Visibility.Hidden;
                        RainbowWave_x1.Visibility = Visibility.Visible;

                        Array_Storyboard[0] = this.TryFindResource(AnimationKey + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    // Last case in the switch. It shows the Visor layer and begins its storyboard,
                    // which the next call will stop through slot 0.
                    case EnumStyle.JCORSAIR_Visor:
                        path_for_Velnefen.Visibility = Visibility.Hidden;
                        Visor_x1.Visibility = Visibility.Visible;

                        Array_Storyboard[0] = this.TryFindResource(AnimationKey + "s_" + style.ToString()) as Storyboard;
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
