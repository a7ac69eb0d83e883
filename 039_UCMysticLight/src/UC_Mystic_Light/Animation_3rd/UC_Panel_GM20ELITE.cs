/*
 * A WPF user control that previews one lighting effect on a panel with seven colour zones.
 * SetStyleEffect stops the running storyboard, hides every layer except the static "All" layer,
 * and then turns on the layers for the requested style. Static styles apply a named Style,
 * Customize paints one zone, and the animated styles start a Storyboard resource whose key is
 * built from the style name and Multimedia.GM20E_Direction. The radio buttons set pick_color_int,
 * which picks the zone that the next Customize call paints. GetPickColor turns the zone colours
 * into decimal text, and SetPickColor loads them back from a 21-byte array.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Threading;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_GM20ELITE.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_GM20ELITE : UserControl
    {
        /// <summary>
        /// Zone ellipses in the fixed order Mid1–Mid5, Top, Dragon, which sets the order of the
        /// triplets in GetPickColor's output. This is the same zone order as the byte offsets
        /// SetPickColor reads, so each output triplet lines up with the three LED bytes for the
        /// same zone.
        /// </summary>
        List<System.Windows.Shapes.Ellipse> list_ell = new List<Ellipse>();

        /// <summary>
        /// Holds a single storyboard slot. Each animated style overwrites slot 0, and each
        /// SetStyleEffect call first stops whatever is stored there. Static and Customize styles
        /// leave the last storyboard in place, but it stays stopped.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[1];
        /// <summary>
        /// The last Style found for Off, NoAnimation or Breathing; it stays null when the lookup
        /// fails.
        /// </summary>
        private Style StyleResource;
        /// <summary>
        /// Time in milliseconds that SetStyleEffect blocks the calling thread after resetting the
        /// layers.
        /// </summary>
        private int SleepTime = 10;

        /// <summary>
        /// Zone that the next Customize colour goes to: 0 is Top, 1–5 are Mid1–Mid5, and 6 is
        /// Dragon. Any other value makes the Customize branch paint nothing.
        /// </summary>
        public int pick_color_int = 0;

        /// <summary>
        /// The ellipse fields are filled in by InitializeComponent, so the list has to be built
        /// after that call or it would hold nulls.
        /// </summary>
        public UC_Panel_GM20ELITE()
        {
            InitializeComponent();

            list_ell.Add(Ellipse_Mid1);
            list_ell.Add(Ellipse_Mid2);
            list_ell.Add(Ellipse_Mid3);
            list_ell.Add(Ellipse_Mid4);
            list_ell.Add(Ellipse_Mid5);
            list_ell.Add(Ellipse_Top);
            list_ell.Add(Ellipse_Dragon);
        }

        /// <summary>
        /// In_ColorValue is read as R, G, B from indexes 0–2, so it needs at least three bytes.
        /// When a resource key is missing, TryFindResource returns null and that part is skipped
        /// without an exception. For example, Wave with direction 1 looks up "Animations_Wave1",
        /// and Breathing looks up "Animation_Breathing".
        /// </summary>
        public void SetStyleEffect(string MainDevice, EnumStyle style, byte[] In_ColorValue, bool bRainbowMode = false)
        {
            // Stops any stored storyboard before layers and fills change, so an earlier animation
            // does not keep running under the new one.
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null)
                {
                    Array_Storyboard[i].Stop();
                }
            }

            // Pure black input becomes fully transparent. For example, (0,0,0) gives alpha 0,
            // while (0,0,1) gives alpha 255. The Customize branch sets alpha back to 255 so a
            // black zone shows as opaque black there.
            Byte A = 255;
            if (In_ColorValue[0] == 0x00 && In_ColorValue[1] == 0x00 && In_ColorValue[2] == 0x00)
            {
                A = 0;
            }
            // Resets to a known state: every effect layer is hidden and only "All" is shown. Each
            // branch below then shows just the layers it needs.
            Animation1.Visibility = System.Windows.Visibility.Hidden;
            Animation2.Visibility = System.Windows.Visibility.Hidden;
            Customize.Visibility = System.Windows.Visibility.Hidden;
            Customize_2.Visibility = System.Windows.Visibility.Hidden;
            PickColor.Visibility = System.Windows.Visibility.Hidden;
            All.Visibility = System.Windows.Visibility.Visible;

            // All three static shapes start as "Stop". Only the static-style branch sets them back
            // to "Start", and only when its Style was found.
            Path1.Tag = "Stop";
            Path2.Tag = "Stop";
            Dragon.Tag = "Stop";

            // This runs on the thread that owns the control, because it changes UI elements, so
            // the UI is blocked for SleepTime milliseconds.
            Thread.Sleep(SleepTime);

            string KeyName = "Animation";

            // Off, NoAnimation and Breathing share one static path. Customize paints a single
            // zone. Wave, Radar and Horizon choose a storyboard by direction, and every other
            // style uses a storyboard named after the style alone.
            switch (style)
            {
                case EnumStyle.Off:
                case EnumStyle.NoAnimation:
                case EnumStyle.Breathing:
                    // Builds a key such as "Animation_Off". The fills below are applied even when
                    // the Style is missing. In that case Style and Tag stay as they were.
                    StyleResource = TryFindResource(KeyName + "_" + style.ToString()) as Style;
                    Path1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Dragon.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    if (StyleResource != null)
                    {
                        Path1.Style = StyleResource;
                        Path2.Style = StyleResource;
                        Dragon.Style = StyleResource;

                        Path1.Tag = "Start";
                        Path2.Tag = "Start";
                        Dragon.Tag = "Start";
                    }
                    break;
                // Shows the per-zone layers and the zone picker and hides "All", so the
                // single-colour preview gives way to the seven separate zones.
                case EnumStyle.Customize:
                    Customize.Visibility = System.Windows.Visibility.Visible;
                    Customize_2.Visibility = System.Windows.Visibility.Visible;
                    PickColor.Visibility = System.Windows.Visibility.Visible;
                    All.Visibility = System.Windows.Visibility.Hidden;

                    // Overrides the transparent-black rule from above, so every value picked here
                    // is painted opaque.
                    A = 255;
                    // Each zone is painted twice: once on its ellipse and once on a Customize_
                    // shape. The pairing is not numeric. Top goes with Customize_1, Mid1–Mid5 go
                    // with Customize_3–Customize_7, and Dragon goes with Customize_2, which is the
                    // same element whose visibility is switched above.
                    switch (pick_color_int)
                    {
                        case 0:
                            Ellipse_Top.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Customize_1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case 1:
                            Ellipse_Mid1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Customize_3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case 2:
                            Ellipse_Mid2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Customize_4.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case 3:
                            Ellipse_Mid3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Customize_5.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case 4:
                            Ellipse_Mid4.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Customize_6.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case 5:
                            Ellipse_Mid5.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Customize_7.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case 6:
                            Ellipse_Dragon.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Customize_2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                    }                    
                    break;
                // Only directions 0 and 1 are handled. Any other direction starts no storyboard
                // and leaves the stopped one in the slot, so the animation layers show without
                // motion.
                case EnumStyle.Wave:
                    Animation1.Visibility = System.Windows.Visibility.Visible;
                    Animation2.Visibility = System.Windows.Visibility.Visible;
                    All.Visibility = System.Windows.Visibility.Hidden;
                    // The direction digit is added to the key, so direction 0 resolves
                    // "Animations_Wave0". Wave sets no fills, so its colours come only from the
                    // storyboard resource.
                    switch (Multimedia.GM20E_Direction)
                    {
                        case 0:
                            Array_Storyboard[0] = TryFindResource(KeyName + "s_" + style.ToString() + "0") as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                            break;
                        case 1:
                            Array_Storyboard[0] = TryFindResource(KeyName + "s_" + style.ToString() + "1") as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                            break;
                    }
                    break;
                // Radar supports three directions. Directions 0 and 1 colour Path5 and Path6,
                // while direction 2 colours Path5 and Radar2 and uses the "Animations_Radar2" key.
                case EnumStyle.Radar:
                    Animation1.Visibility = System.Windows.Visibility.Visible;
                    Animation2.Visibility = System.Windows.Visibility.Visible;
                    All.Visibility = System.Windows.Visibility.Hidden;
                    switch (Multimedia.GM20E_Direction)
                    {
                        case 0:
                            Path5.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Path6.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Array_Storyboard[0] = TryFindResource(KeyName + "s_" + style.ToString() + "0") as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                            break;
                        case 1:
                            Path5.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Path6.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Array_Storyboard[0] = TryFindResource(KeyName + "s_" + style.ToString() + "1") as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                            break;
                        case 2:
                            Path5.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Radar2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Array_Storyboard[0] = TryFindResource(KeyName + "s_" + style.ToString() + "2") as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                            break;
                    }
                    break;
                // Both Horizon directions paint the same two shapes and differ only in the
                // storyboard key, "Animations_Horizon0" or "Animations_Horizon1".
                case EnumStyle.Horizon:
                    Animation1.Visibility = System.Windows.Visibility.Visible;
                    Animation2.Visibility = System.Windows.Visibility.Visible;
                    All.Visibility = System.Windows.Visibility.Hidden;
                    switch (Multimedia.GM20E_Direction)
                    {
                        case 0:
                            Horizon.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Horizon1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Array_Storyboard[0] = TryFindResource(KeyName + "s_" + style.ToString() + "0") as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                            break;
                        case 1:
                            Horizon.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Horizon1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Array_Storyboard[0] = TryFindResource(KeyName + "s_" + style.ToString() + "1") as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                            break;
                    }
                    break;
                // Ripple has no direction. The empty suffix gives the key "Animations_Ripple", and
                // three shapes take the chosen colour first.
                case EnumStyle.Ripple:
                    Animation1.Visibility = System.Windows.Visibility.Visible;
                    Animation2.Visibility = System.Windows.Visibility.Visible;
                    All.Visibility = System.Windows.Visibility.Hidden;
                    Ripple.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path7.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path8.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Array_Storyboard[0] = TryFindResource(KeyName + "s_" + style.ToString() + "") as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    break;
                // Reactive works like Ripple: it paints two shapes, then starts
                // "Animations_Reactive".
                case EnumStyle.Reactive:
                    Animation1.Visibility = System.Windows.Visibility.Visible;
                    Animation2.Visibility = System.Windows.Visibility.Visible;
                    All.Visibility = System.Windows.Visibility.Hidden;
                    Reactive.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Reactive1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Array_Storyboard[0] = TryFindResource(KeyName + "s_" + style.ToString() + "") as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    break;
                // Any other style paints nothing and relies only on the storyboard "Animations_"
                // plus the style name, if such a resource exists.
                default:
                    Animation1.Visibility = System.Windows.Visibility.Visible;
                    Animation2.Visibility = System.Windows.Visibility.Visible;
                    All.Visibility = System.Windows.Visibility.Hidden;
                    Array_Storyboard[0] = TryFindResource(KeyName + "s_" + style.ToString() + "") as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    break;
            }
        }

        /// <summary>
        /// Each zone radio button carries its zone index in Tag. For example, a Tag of "4" sets
        /// pick_color_int to 4, so the next Customize call paints Mid4.
        /// </summary>
        private void Button_Pick_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            pick_color_int = Convert.ToInt32(rb.Tag);
        }

        /// <summary>
        /// Builds 21 comma-separated decimal numbers, R,G,B for each zone in list_ell order. It
        /// relies on SolidColorBrush.ToString giving "#AARRGGBB", so Substring(3) drops the '#' and
        /// the alpha byte. For example, "#FF12A0FF" becomes "12A0FF" and then "18,160,255". Every
        /// Fill has to be a SolidColorBrush for this parsing to work.
        /// </summary>
        public string GetPickColor()
        {
            String pickcolor = "";

            // Every zone except the last. Each triplet, including the last one added below, ends
            // with a comma.
            for (int i = 0; i < list_ell.Count - 1; i++)
            {
                string temp = list_ell[i].Fill.ToString().Substring(3);
                pickcolor += System.Convert.ToUInt32(temp.Substring(0, 2), 16).ToString() + "," + System.Convert.ToUInt32(temp.Substring(2, 2), 16).ToString() + "," + System.Convert.ToUInt32(temp.Substring(4, 2), 16) + ",";
            }

            // The last zone (Dragon) is handled here with the same parsing as in the loop.
            string lastRgbHex = list_ell[list_ell.Count - 1].Fill.ToString().Substring(3);
            pickcolor += System.Convert.ToUInt32(lastRgbHex.Substring(0, 2), 16).ToString() + "," + System.Convert.ToUInt32(lastRgbHex.Substring(2, 2), 16).ToString() + "," + System.Convert.ToUInt32(lastRgbHex.Substring(4, 2), 16) + ",";
            // Removes the single trailing comma left by the final triplet, so seven zones give
            // exactly 20 commas.
            pickcolor = pickcolor.Substring(0, pickcolor.Length - 1);
            return pickcolor;
        }

        /// <summary>
        /// LED holds three bytes per zone, so it needs at least 21 bytes. Offsets 0–14 are
        /// Mid1–Mid5, 15–17 are Top, and 18–20 are Dragon. Alpha is always 255 here, so black stays
        /// visible. Both the ellipse and its Customize_ shape are painted, but pick_color_int and
        /// layer visibility are left unchanged.
        /// </summary>
        public void SetPickColor(byte[] LED)
        {
            Byte A = 255;
            Ellipse_Mid1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(A, LED[0], LED[1], LED[2]));
            Customize_3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(A, LED[0], LED[1], LED[2]));
            Ellipse_Mid2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(A, LED[3], LED[4], LED[5]));
            Customize_4.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(A, LED[3], LED[4], LED[5]));
            Ellipse_Mid3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(A, LED[6], LED[7], LED[8]));
            Customize_5.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(A, LED[6], LED[7], LED[8]));
            Ellipse_Mid4.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(A, LED[9], LED[10], LED[11]));
            Customize_6.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(A, LED[9], LED[10], LED[11]));
            Ellipse_Mid5.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(A, LED[12], LED[13], LED[14]));
            Customize_7.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(A, LED[12], LED[13], LED[14]));
            Ellipse_Top.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(A, LED[15], LED[16], LED[17]));
            Customize_1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(A, LED[15], LED[16], LED[17]));
            Ellipse_Dragon.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(A, LED[18], LED[19], LED[20]));
            Customize_2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(A, LED[18], LED[19], LED[20]));
        }
    }
}
