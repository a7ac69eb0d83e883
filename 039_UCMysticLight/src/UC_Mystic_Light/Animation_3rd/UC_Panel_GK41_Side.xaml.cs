/*
 * Draws a keyboard side view whose background image is picked once at construction, then shows one
 * lighting effect at a time over it. Each SetStyleEffect call stops the storyboard the previous
 * call started, hides all five effect shapes, pauses the calling thread, and then either restyles
 * the static path or begins a named storyboard, revealing only the chosen effect's shape. The
 * single storyboard slot is the only animation state kept between calls.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Threading;
using System.ComponentModel;
using System.Windows.Threading;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_GK41_Side.xaml 的交互逻辑
    /// </summary>
    public partial class UC_Panel_GK41_Side : UserControl
    {
        /// <summary>
        /// Holds the storyboard begun by the last animated style so the next call can stop it; each
        /// style begins at most one.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[1];
        Style StyleResource = null;

        //--The time of -in order to apply Keyboard UI Style Change without over time-2017/06/26
        int SleepTime = 10;

        /// <summary>
        /// The match ignores case: "GK41 Dawn" picks the DAWN image, and any other name falls back
        /// to DUSK. A null product throws on ToUpper.
        /// </summary>
        public UC_Panel_GK41_Side(string product)
        {
            InitializeComponent();

            if (product.ToUpper().IndexOf("DAWN") > -1)
            {
                bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_KeyBoard/GK41 DAWN Side.png"));
            }
            else
            {
                bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_KeyBoard/GK41 DUSK Side.png"));
            }
        }

        /// <summary>
        /// In_ColorValue needs at least three bytes, read as red, green, blue; MainDevice and
        /// bRainbowMode are not used here.
        /// </summary>
        public void SetStyleEffect(string MainDevice, EnumStyle style, byte[] In_ColorValue, bool bRainbowMode = false)
        {
            // Stop first so an old animation doesn't keep running on a shape about to be hidden or
            // reused.
            for (int ComIndex = 0; ComIndex < Array_Storyboard.Length; ComIndex++)
            {
                if (Array_Storyboard[ComIndex] != null)
                {
                    Array_Storyboard[ComIndex].Stop();
                }
            }

            byte ColorAlpha = 255;
            // Pure black means off: (0,0,0) gets alpha 0 and draws transparent, while (0,0,1)
            // stays opaque.
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                ColorAlpha = 0;
            }

            // Hide every shape first so only the one the switch reveals ends up visible.
            path_for_Arif.Visibility = Visibility.Hidden;
            Breath_single.Visibility = Visibility.Hidden;
            Wave_up.Visibility = Visibility.Hidden;
            Wave_down.Visibility = Visibility.Hidden;
            Breath_RGB.Visibility = Visibility.Hidden;

            //--The time of -in order to apply Keyboard UI Style Change without over time-2017/06/26
            Thread.Sleep(SleepTime);

            // Keys are "Animation_" plus the style name, e.g. "Animation_BreathI"; if a key is
            // missing, TryFindResource returns null, nothing starts, but the shape is still shown.
            string StyleMode = "Animation";

            switch (style)
            {
                case EnumStyle.Off:
                    StyleResource = (Style)(this.TryFindResource(StyleMode + "_" + style) as Style);
                    path_for_Arif.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    if (StyleResource != null)
                    {
                        path_for_Arif.Style = StyleResource;
                        path_for_Arif.Tag = "Start";
                    }
                    path_for_Arif.Visibility = Visibility.Visible;
                    break;
                case EnumStyle.Steady:
                    // Steady uses the "Animation_NoAnimation" style rather than one named after
                    // the enum value.
                    StyleResource = (Style)(this.TryFindResource(StyleMode + "_" + "NoAnimation") as Style);
                    path_for_Arif.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    if (StyleResource != null)
                    {
                        path_for_Arif.Style = StyleResource;
                        path_for_Arif.Tag = "Start";
                    }
                    path_for_Arif.Visibility = Visibility.Visible;
                    break;
                case EnumStyle.BreathI:
                    Breath_single.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Array_Storyboard[0] = (Storyboard)(this.TryFindResource(StyleMode + "_" + EnumStyle.BreathI) as Storyboard);
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    Breath_single.Visibility = Visibility.Visible;
                    break;
                // The wave and BreathII cases leave fills untouched, so the input color affects
                // only Off, Steady and BreathI.
                case EnumStyle.WaveI:
                    Array_Storyboard[0] = (Storyboard)(this.TryFindResource(StyleMode + "_" + EnumStyle.WaveI) as Storyboard);
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    Wave_up.Visibility = Visibility.Visible;
                    break;
                case EnumStyle.WaveII:
                    Array_Storyboard[0] = (Storyboard)(this.TryFindResource(StyleMode + "_" + EnumStyle.WaveII) as Storyboard);
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }

                    Wave_down.Visibility = Visibility.Visible;
                    break;
                case EnumStyle.BreathII:
                    Array_Storyboard[0] = (Storyboard)(this.TryFindResource(StyleMode + "_" + EnumStyle.BreathII) as Storyboard);
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    Breath_RGB.Visibility = Visibility.Visible;
                    break;
            }
        }
    }
}
