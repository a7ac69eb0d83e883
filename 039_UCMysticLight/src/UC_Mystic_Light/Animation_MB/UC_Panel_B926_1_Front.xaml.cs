/*
 * Shows a selected lighting effect on a front-panel drawing. One public method maps a style index
 * to a resource key and stops the storyboard that the previous call started. It then either starts
 * a named storyboard or applies a named style to four paths. Colors come from the caller's RGB
 * bytes, or for two effect names from a shared three-row color table on the main window. The
 * single storyboard slot carries state from one call to the next, which lets each call stop the
 * effect left running by the call before.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Threading;

namespace UC_Mystic_Light.Animation_MB
{
    public partial class UC_Panel_B926_1_Front : System.Windows.Controls.UserControl
    {
        private System.Windows.Style StyleResource;
        /// <summary>
        /// Holds the storyboard begun by the last call so the next call can stop it. Only slot 0 is
        /// ever filled.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[1];
        /// <summary>
        /// Milliseconds the calling thread is paused around the tag and style changes.
        /// </summary>
        private int SleepTime = 10;
        /// <summary>
        /// Maps a style index to a resource key, so valid indexes are 0 to 14. Keys starting with
        /// "Animations" are loaded as storyboards and all others as styles. Indexes 1 and 2 both
        /// resolve to "Animations_Rainbow".
        /// </summary>
        private string[] ItemStylesName = new string[] { "Animation_Off", "Animations_Rainbow", "Animations_Rainbow", "Animations_JCORSAIR_RainbowWave", "Animations_JCORSAIR_Clock", "Animations_Random", "Animation_NoAnimation", "Animation_Breathing", "Animations_Lightning", "Animations_JCORSAIR_Visor", "Animation_Flashing", "Animations_RainbowFlashing", "Animations_Marquee", "Animations_Meteor", "Animation_Music" };
        public UC_Panel_B926_1_Front()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// An In_StyleIndex outside 0 to 14 throws. In_ColorValue must hold at least three bytes,
        /// read as red, green and blue.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // Stops the earlier storyboard first so two effects don't run together. A null slot is
            // skipped; this happens on the first call or when the last key matched no storyboard.
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null)
                {
                    Array_Storyboard[i].Stop();
                }
            }

            // Sets the alpha for Path (colorValue1) and for the other paths of a group
            // (colorValue2). For example, the color {0,0,0} gives the first path alpha 0 and the
            // rest 0xCC. The color {255,128,0} gives the first path 0x99 (153) and the rest 0xCC
            // (204).
            byte colorValue1 = 0x99;
            byte colorValue2 = 0xCC;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                colorValue1 = 0;
            }
            // Animation is made visible again only in the storyboard branch, so a style-branch
            // call leaves it hidden.
            this.Animation.Visibility = System.Windows.Visibility.Hidden;
            // IndexOf == 0 is a prefix test. "Animation_Off" fails it because "Animation_" lacks
            // the "s", so it goes to the style branch.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                System.Threading.Thread.Sleep(this.SleepTime);
                switch (ItemStylesName[In_StyleIndex])
                {
                    case "Animations_JCORSAIR_RainbowWave":
                    case "Animations_RainbowFlashing":
                        // Restart animation.
                        this.Path.Tag = "Stop";
                        this.Path1.Tag = "Stop";
                        this.Path2.Tag = "Stop";
                        this.Path3.Tag = "Stop";
                        System.Threading.Thread.Sleep(this.SleepTime);
                        // Puts the four base paths back on the plain style, replacing any style
                        // that the style branch applied on an earlier call.
                        this.Path.Style = this.TryFindResource("Animation_NoAnimation") as System.Windows.Style;
                        this.Path1.Style = this.TryFindResource("Animation_NoAnimation") as System.Windows.Style;
                        this.Path2.Style = this.TryFindResource("Animation_NoAnimation") as System.Windows.Style;
                        this.Path3.Style = this.TryFindResource("Animation_NoAnimation") as System.Windows.Style;

                        this.Path.Tag = "Start";
                        this.Path1.Tag = "Start";
                        this.Path2.Tag = "Start";
                        this.Path3.Tag = "Start";

                        break;
                    case "Animations_Marquee":
                        // Only the paths used by this effect are refilled with the caller's color.
                        // The first path of each group of four takes colorValue1.
                        this.Path8.Fill = new SolidColorBrush(Color.FromArgb(colorValue1, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.Path9.Fill = new SolidColorBrush(Color.FromArgb(colorValue2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.Path10.Fill = new SolidColorBrush(Color.FromArgb(colorValue2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.Path11.Fill = new SolidColorBrush(Color.FromArgb(colorValue2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Meteor":
                        this.Path12.Fill = new SolidColorBrush(Color.FromArgb(colorValue1, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.Path13.Fill = new SolidColorBrush(Color.FromArgb(colorValue2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.Path14.Fill = new SolidColorBrush(Color.FromArgb(colorValue2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.Path15.Fill = new SolidColorBrush(Color.FromArgb(colorValue2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Lightning":
                        // Lightning ignores the caller's RGB and uses pure red. Its alpha still
                        // depends on whether the caller's color is black.
                        this.Path16.Fill = new SolidColorBrush(Color.FromArgb(colorValue1, 0xFF, 0x00, 0x00));
                        this.Path17.Fill = new SolidColorBrush(Color.FromArgb(colorValue2, 0xFF, 0x00, 0x00));
                        this.Path18.Fill = new SolidColorBrush(Color.FromArgb(colorValue2, 0xFF, 0x00, 0x00));
                        this.Path19.Fill = new SolidColorBrush(Color.FromArgb(colorValue2, 0xFF, 0x00, 0x00));
                        break;
                    case "Animations_Random":
                        // Random fills four groups of four paths with red, covering the Marquee,
                        // Meteor and Lightning paths plus Path24 to Path27.
                        this.Path12.Fill = new SolidColorBrush(Color.FromArgb(colorValue1, 0xFF, 0x00, 0x00));
                        this.Path13.Fill = new SolidColorBrush(Color.FromArgb(colorValue2, 0xFF, 0x00, 0x00));
                        this.Path14.Fill = new SolidColorBrush(Color.FromArgb(colorValue2, 0xFF, 0x00, 0x00));
                        this.Path15.Fill = new SolidColorBrush(Color.FromArgb(colorValue2, 0xFF, 0x00, 0x00));
                        this.Path8.Fill = new SolidColorBrush(Color.FromArgb(colorValue1, 0xFF, 0x00, 0x00));
                        this.Path9.Fill = new SolidColorBrush(Color.FromArgb(colorValue2, 0xFF, 0x00, 0x00));
                        this.Path10.Fill = new SolidColorBrush(Color.FromArgb(colorValue2, 0xFF, 0x00, 0x00));
                        this.Path11.Fill = new SolidColorBrush(Color.FromArgb(colorValue2, 0xFF, 0x00, 0x00));
                        this.Path16.Fill = new SolidColorBrush(Color.FromArgb(colorValue1, 0xFF, 0x00, 0x00));
                        this.Path17.Fill = new SolidColorBrush(Color.FromArgb(colorValue2, 0xFF, 0x00, 0x00));
                        this.Path18.Fill = new SolidColorBrush(Color.FromArgb(colorValue2, 0xFF, 0x00, 0x00));
                        this.Path19.Fill = new SolidColorBrush(Color.FromArgb(colorValue2, 0xFF, 0x00, 0x00));
                        this.Path24.Fill = new SolidColorBrush(Color.FromArgb(colorValue1, 0xFF, 0x00, 0x00));
                        this.Path25.Fill = new SolidColorBrush(Color.FromArgb(colorValue2, 0xFF, 0x00, 0x00));
                        this.Path26.Fill = new SolidColorBrush(Color.FromArgb(colorValue2, 0xFF, 0x00, 0x00));
                        this.Path27.Fill = new SolidColorBrush(Color.FromArgb(colorValue2, 0xFF, 0x00, 0x00));
                        break;
                }
                this.Animation.Visibility = System.Windows.Visibility.Visible;
                // Looks up the same key as a Storyboard. If no storyboard has that key, nothing
                // starts and the slot stays null, though Animation is already visible.
                Array_Storyboard[0] = this.TryFindResource(ItemStylesName[In_StyleIndex]) as System.Windows.Media.Animation.Storyboard;
                if (Array_Storyboard[0] != null)
                {
                    Array_Storyboard[0].Begin();
                }
            }
            else
            {
                // The cast yields null if the key is missing or the resource is not a Style. The
                // fills below are still set in that case, but styles and tags stay as they were.
                this.StyleResource = this.TryFindResource(ItemStylesName[In_StyleIndex]) as System.Windows.Style;
                if (ItemStylesName[In_StyleIndex] == "Animation_NoAnimation" || ItemStylesName[In_StyleIndex] == "Animation_Breathing")
                {
                    // For these two effects, the paths take colors from the main window's table:
                    // Path and Path2 use row 1, Path1 uses row 0, and Path3 uses row 2. The table
                    // needs at least three rows of three bytes. The black test on In_ColorValue
                    // still decides colorValue1.
                    Path.Fill = new SolidColorBrush(Color.FromArgb(colorValue1, MainData.main_window.Array_B926MultiColorValue[1][0], MainData.main_window.Array_B926MultiColorValue[1][1], MainData.main_window.Array_B926MultiColorValue[1][2]));
                    Path1.Fill = new SolidColorBrush(Color.FromArgb(colorValue2, MainData.main_window.Array_B926MultiColorValue[0][0], MainData.main_window.Array_B926MultiColorValue[0][1], MainData.main_window.Array_B926MultiColorValue[0][2]));
                    Path2.Fill = new SolidColorBrush(Color.FromArgb(colorValue2, MainData.main_window.Array_B926MultiColorValue[1][0], MainData.main_window.Array_B926MultiColorValue[1][1], MainData.main_window.Array_B926MultiColorValue[1][2]));
                    Path3.Fill = new SolidColorBrush(Color.FromArgb(colorValue2, MainData.main_window.Array_B926MultiColorValue[2][0], MainData.main_window.Array_B926MultiColorValue[2][1], MainData.main_window.Array_B926MultiColorValue[2][2]));
                }
                else
                {
                    // For all other style-branch effects, the four paths take the caller's color
                    // with the same alpha split.
                    Path.Fill = new SolidColorBrush(Color.FromArgb(colorValue1, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path1.Fill = new SolidColorBrush(Color.FromArgb(colorValue2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path2.Fill = new SolidColorBrush(Color.FromArgb(colorValue2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path3.Fill = new SolidColorBrush(Color.FromArgb(colorValue2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                }

                if (this.StyleResource != null)
                {
                    // The Tag goes to "Stop", then the thread pauses, then the new style is set,
                    // then the Tag goes to "Start". The Tag value therefore changes on every call,
                    // even when the same style is applied again.
                    this.Path.Tag = "Stop";
                    this.Path1.Tag = "Stop";
                    this.Path2.Tag = "Stop";
                    this.Path3.Tag = "Stop";
                    System.Threading.Thread.Sleep(this.SleepTime);
                    this.Path.Style = this.StyleResource;
                    this.Path1.Style = this.StyleResource;
                    this.Path2.Style = this.StyleResource;
                    this.Path3.Style = this.StyleResource;
                    this.Path.Tag = "Start";
                    this.Path1.Tag = "Start";
                    this.Path2.Tag = "Start";
                    this.Path3.Tag = "Start";
                }
            }
        }

    }
}
