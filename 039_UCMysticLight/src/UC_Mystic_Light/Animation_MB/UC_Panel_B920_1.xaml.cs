/*
 * Shows a lighting-style preview on a panel whose background picture depends on the device name
 * passed to the constructor. SetStyleEffect stops the last storyboard, then either begins a
 * storyboard resource or applies a Style resource and a fill to Path1. The branch and the fill are
 * chosen from the wording of the key found in ItemStylesName. A "Default" key is shown as the
 * no-animation style with a red fill.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light.Animation_MB
{
    public partial class UC_Panel_B920_1 : UserControl
    {
         Storyboard[] Array_Storyboard = new Storyboard[1];

        Style StyleResource;

        int SleepTime = 10;

        /// <summary>
        /// Keys indexed by In_StyleIndex, 0 to 5. Index 5 is the default entry, not a second
        /// rainbow storyboard.
        /// </summary>
        string[] ItemStylesName = { "Animation_Off", "Animation_NoAnimation", "Animation_Breathing", "Animations_Rainbow", "Animation_MusicColor", "Animation_Default" };

        public UC_Panel_B920_1(string device)
        {
            this.InitializeComponent();

            // Device names not listed here leave bg with whatever source the XAML gives it. The
            // last three cases share one picture.
            switch (device)
            {
                case "H310 Gaming Trident3":
                    this.bg.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_SPB/Trident3.png"));
                    break;
                case "MPG H410 Trident 3":
                    this.bg.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_SPB/MPG Trident 3.png"));
                    break;
                case "MPG H510 Trident 3":
                case "MPG H610 Trident 3":
                case "MPG H610 Trident 3 13":
                    this.bg.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_SPB/B935.png"));
                    break;

                default:
                    break;
            }
        }

        public void SetStyleEffect(Boolean In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            for (int i = 0; i < this.Array_Storyboard.Length; i++)
            {
                if (this.Array_Storyboard[i] != null) this.Array_Storyboard[i].Stop();
            }
            byte Brightness = 255;
            // Black input becomes fully transparent, because alpha is 0 only when all three bytes
            // are 0. In_ColorValue needs at least three entries.
            if ((In_ColorValue[0] == 0) && (In_ColorValue[1] == 0) && (In_ColorValue[2] == 0)) Brightness = 0;

            // This is a prefix test at position 0, so only the rainbow key at index 3 starts a
            // storyboard.
            if (this.ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                this.Path1.Tag = "Stop";
                System.Threading.Thread.Sleep(this.SleepTime);
                this.Array_Storyboard[0] = this.TryFindResource(this.ItemStylesName[In_StyleIndex]) as Storyboard;
                if (this.Array_Storyboard[0] != null)
                {
                    this.Array_Storyboard[0].Begin();
                }
            }
            else
            {
                this.StyleResource = this.TryFindResource(this.ItemStylesName[In_StyleIndex]) as Style;
                this.Path1.Tag = "Stop";
                System.Threading.Thread.Sleep(this.SleepTime);

                if (this.ItemStylesName[In_StyleIndex].IndexOf("Breathing") >= 0)
                {
                    this.Path1.Fill = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0x00, 0x00));
                }
                else if (this.ItemStylesName[In_StyleIndex].IndexOf("Music") < 0)
                {
                    // Default swaps in the style of index 1 and a fixed opaque red fill, ignoring
                    // In_ColorValue.
                    if (this.ItemStylesName[In_StyleIndex].IndexOf("Default") >= 0)
                    {
                        this.StyleResource = this.TryFindResource(this.ItemStylesName[1]) as Style;
                        this.Path1.Fill = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0x00, 0x00));
                    }
                    else
                    this.Path1.Fill = new SolidColorBrush(Color.FromArgb(Brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                }

                // A missing Style leaves Path1's current style in place, with Tag left at "Stop".
                if (this.StyleResource != null)
                {
                    this.Path1.Style = this.StyleResource;
                    this.Path1.Tag = "Start";
                }
            }
        }
    }
}
