/*
 * Shows a lighting-style preview on one WPF panel. SetStyleEffect first stops the storyboard it
 * last started. It then either begins a storyboard resource or applies a Style resource and a fill
 * colour to Path_Rainbow. The resource key is taken from ItemStylesName by style index, and the
 * wording of that key picks both the branch and the fill.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light.Animation_MB
{
    public partial class UC_Panel_B919_1 : UserControl
    {
        /// <summary>
        /// Holds the one storyboard started by the last call, so the next call can stop it before
        /// switching styles.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[1];

        Style StyleResource;

        int SleepTime = 10;

        /// <summary>
        /// Resource keys indexed by In_StyleIndex; valid indexes are 0 to 5, and any other index
        /// throws. Indexes 3 and 5 name the same storyboard.
        /// </summary>
        string[] ItemStylesName = { "Animation_Off", "Animation_NoAnimation", "Animation_Breathing", "Animations_Rainbow", "Animation_MusicColor", "Animations_Rainbow" };

        public UC_Panel_B919_1()
        {         
            this.InitializeComponent();
        }

        public void SetStyleEffect(Boolean In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            for (int i = 0; i < this.Array_Storyboard.Length; i++)
            {
                if (this.Array_Storyboard[i] != null) this.Array_Storyboard[i].Stop();
            }

            this.Path_Rainbow.Tag = "Stop";
            byte Brightness = 255;
            // An all-zero colour gets alpha 0, so {0,0,0} paints a transparent fill while {0,0,1}
            // stays opaque.
            if ((In_ColorValue[0] == 0) && (In_ColorValue[1] == 0) && (In_ColorValue[2] == 0)) Brightness = 0;

            // Only keys starting with "Animations" take the storyboard branch. "Animation_Off"
            // does not match, because it differs at the tenth character.
            if (this.ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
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
                this.Path_Rainbow.Tag = "Stop";
                System.Threading.Thread.Sleep(this.SleepTime);

                // Breathing ignores the given colour and fills with opaque red. The music key
                // skips both branches, so the previous fill stays.
                if (this.ItemStylesName[In_StyleIndex].IndexOf("Breathing") >= 0)
                {
                    this.Path_Rainbow.Fill = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0x00, 0x00));
                }
                else if (this.ItemStylesName[In_StyleIndex].IndexOf("Music") < 0)
                {
                    this.Path_Rainbow.Fill = new SolidColorBrush(Color.FromArgb(Brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                }

                // If the key has no Style, the old style is kept and Tag stays "Stop".
                if (this.StyleResource != null)
                {
                    this.Path_Rainbow.Style = this.StyleResource;
                    this.Path_Rainbow.Tag = "Start";
                }
            }
        }
    }
}
