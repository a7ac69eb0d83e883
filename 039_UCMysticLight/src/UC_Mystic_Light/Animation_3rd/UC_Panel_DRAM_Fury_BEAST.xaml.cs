/*
 * Shows a preview of a lighting effect on a WPF user control made of layered shapes, one layer per
 * effect. SetStyleEffect stops the storyboard left running by the previous call and hides every
 * layer. It then makes one layer visible for the requested style and fills it with the colour from
 * the first three input bytes, read as red, green and blue. Effects drawn on Static_one get a
 * Style found under "Animation_" plus the style name. The other effects begin a Storyboard found
 * under "Animations_" plus the style name, and keep it in Array_Storyboard so the next call can
 * stop it.
 */
using System.Collections.Concurrent;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using UC_Mystic_Light;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_DRAM_Fury_BEAST.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_DRAM_Fury_BEAST : UserControl
    {
        public UC_Panel_DRAM_Fury_BEAST()
        {
            this.InitializeComponent();
        }

        Style StyleResource;
        /// <summary>
        /// Has one slot, holding the storyboard begun by the last call; if a lookup fails, the slot
        /// is set to null.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[1];
        /// <summary>
        /// Milliseconds that SetStyleEffect blocks its calling thread after hiding the layers.
        /// </summary>
        int SleepTime = 10;

        public void SetStyleEffect(string MainDevice, EnumStyle style, byte[] In_ColorValue)
        {
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null)
                {
                    Array_Storyboard[i].Stop();
                }
            }
            // Needs at least three bytes in In_ColorValue, or the index reads throw. Pure black
            // (0,0,0) gets alpha 0, so the layer is fully transparent instead of painted black.
            byte bAlpha = 255;
            if (In_ColorValue[0] == 0x00 && In_ColorValue[1] == 0x00 && In_ColorValue[2] == 0x00)
            {
                bAlpha = 0;
            }

            Running_default.Visibility = Visibility.Hidden;
            Running_one.Visibility = Visibility.Hidden;
            Running_five.Visibility = Visibility.Hidden;
            Breath_default.Visibility = Visibility.Hidden;
            Breath_one.Visibility = Visibility.Hidden;
            Breath_five.Visibility = Visibility.Hidden;
            Rainbow_default.Visibility = Visibility.Hidden;
            Meteor_default.Visibility = Visibility.Hidden;
            Meteor_one.Visibility = Visibility.Hidden;
            Blink_default.Visibility = Visibility.Hidden;
            Blink_one.Visibility = Visibility.Hidden;
            Blink_five.Visibility = Visibility.Hidden;
            Static_default.Visibility = Visibility.Hidden;
            Static_one.Visibility = Visibility.Hidden;
            Static_five.Visibility = Visibility.Hidden;
            DoubleBlink_default.Visibility = Visibility.Hidden;
            DoubleBlink_one.Visibility = Visibility.Hidden;
            DoubleBlink_five.Visibility = Visibility.Hidden;
            ColorCycle_default.Visibility = Visibility.Hidden;

            // Reset to "Stop" on every call. It becomes "Start" only when a matching style is
            // found, so a missing style leaves "Stop".
            Static_one.Tag = "Stop";
            // Runs after the old storyboard is stopped and every layer is hidden, before the new
            // effect is set up.
            System.Threading.Thread.Sleep(SleepTime);
            string sResource = "Animation";
            switch (style)
            {
                case EnumStyle.Off:
                case EnumStyle.NoAnimation:
                case EnumStyle.Breathing:
                case EnumStyle.Flashing:
                case EnumStyle.Doubleflashing:
                    Static_one.Visibility = Visibility.Visible;
                    // For example, Breathing looks up "Animation_Breathing". If nothing is found,
                    // Static_one keeps whatever Style it already had, though its colour and Tag
                    // still change.
                    StyleResource = TryFindResource(sResource + "_" + style.ToString()) as Style;
                    Static_one.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, (byte)(In_ColorValue[0]), (byte)(In_ColorValue[1]), (byte)(In_ColorValue[2])));
                    if (StyleResource != null)
                    {
                        Static_one.Style = StyleResource;
                        Static_one.Tag = "Start";
                    }
                    break;
                case EnumStyle.Meteor:
                    Meteor_one.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, (byte)(In_ColorValue[0]), (byte)(In_ColorValue[1]), (byte)(In_ColorValue[2])));
                    Meteor_one.Visibility = Visibility.Visible;
                    // For example, Meteor looks up "Animations_Meteor" and replaces the stored
                    // storyboard with it.
                    Array_Storyboard[0] = TryFindResource(sResource + "s_" + style.ToString()) as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    break;
                case EnumStyle.Marquee:
                    Running_one.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, (byte)(In_ColorValue[0]), (byte)(In_ColorValue[1]), (byte)(In_ColorValue[2])));
                    Running_one.Visibility = Visibility.Visible;
                    Array_Storyboard[0] = TryFindResource(sResource + "s_" + style.ToString()) as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    break;
                // ColorShift and Rainbow ignore the colour bytes and rely on their own layers and
                // storyboards.
                case EnumStyle.ColorShift:
                    ColorCycle_default.Visibility = Visibility.Visible;
                    Array_Storyboard[0] = TryFindResource(sResource + "s_" + style.ToString()) as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    break;
                case EnumStyle.Rainbow:
                // Any style not listed above also shows the rainbow layer, but looks up a
                // storyboard under its own name. If none exists, the layer stays visible without
                // animating.
                default:
                    Rainbow_default.Visibility = Visibility.Visible;
                    Array_Storyboard[0] = TryFindResource(sResource + "s_" + style.ToString()) as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    break;
            }

        }
    }
}
