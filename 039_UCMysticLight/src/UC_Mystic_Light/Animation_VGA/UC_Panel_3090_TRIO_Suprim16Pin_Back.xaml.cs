/*
 * A WPF user control that previews a lighting effect on a single panel drawing. A style index is
 * looked up in a fixed name table. Names beginning with "Animations" start a Storyboard resource
 * of that name, after tinting the shape that animation uses. All other names are applied as a
 * Style to path2 with a solid fill. Only area 0, or a call for all areas, is acted on. The
 * one-slot storyboard array keeps the running animation so that the next call can stop it first.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light.Animation_VGA
{
    /// <summary>
    /// UC_Panel_3090_TRIO_Suprim16Pin_Back.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_3090_TRIO_Suprim16Pin_Back : UserControl
    {
        private System.Windows.Style StyleResource;
        /// <summary>
        /// Holds the storyboard started by the last animation call, so the next call can stop it
        /// before switching.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[1] { null };
        /// <summary>
        /// Milliseconds the calling thread is blocked after path2.Tag is set to "Stop".
        /// </summary>
        private int SleepTime = 10;

        /// <summary>
        /// In_StyleIndex must be 0 to 18, or indexing throws IndexOutOfRangeException. Indexes 1
        /// and 18 both name "Animations_Rainbow". Singular "Animation_" names take the Style branch
        /// below.
        /// </summary>
        String[] ItemStylesName = new String[] { "Animation_Off", "Animations_Rainbow", "Animations_Magic", "Animations_Patrolling", "Animations_Streaming", "Animations_Lightning", "Animations_Marquee", "Animations_Meteor", "Animations_Stack", "Animations_Rhythm",
            "Animations_Flowing" , "Animations_Whirling", "Animations_Twisting", "Animations_FadeIn", "Animation_NoAnimation",
            "Animation_Breathing", "Animation_Flashing", "Animation_Doubleflashing", "Animations_Rainbow"};

        public UC_Panel_3090_TRIO_Suprim16Pin_Back()
        {
            InitializeComponent();
        }


        /// <summary>
        /// In_ColorValue must hold at least three bytes, read as red, green and blue.
        /// </summary>
        public void SetStyleEffect(Boolean In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue, Boolean bRainbowMode = false)
        {
            // Returns when a specific area other than 0 is requested, since this control handles
            // only area 0.
            if (!In_AllArea && In_Area != 0)
                return;

            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null)
                    Array_Storyboard[i].Stop();
            }

            // Alpha is derived from the colour: (0,0,0) gives alpha 0, a fully transparent fill,
            // while any non-zero channel, such as (0,0,1), gives alpha 255.
            var Brightness = (byte)255;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
                Brightness = (byte)0;

            // The animation layer stays hidden unless the animation branch below runs.
            this.Animation.Visibility = Visibility.Hidden;

            // Prefix test: index 15, "Animation_Breathing", lacks the "s" and so goes to the Style
            // branch.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                path2.Tag = "Stop";
                System.Threading.Thread.Sleep(SleepTime);

                switch (ItemStylesName[In_StyleIndex])
                {
                    // Only these styles get a new fill. Rainbow, Magic, Streaming and Lightning
                    // keep whatever fill their shapes already have.
                    case "Animations_Patrolling":
                        patrolling2.Fill = new SolidColorBrush(Color.FromArgb(Brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;

                    case "Animations_Marquee":
                        marquee2.Fill = new SolidColorBrush(Color.FromArgb(Brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;

                    case "Animations_Meteor":
                        meteor2.Fill = new SolidColorBrush(Color.FromArgb(Brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;

                    case "Animations_Stack":
                        stack2.Fill = new SolidColorBrush(Color.FromArgb(Brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;

                    case "Animations_Rhythm":
                        rhythm2.Fill = new SolidColorBrush(Color.FromArgb(Brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;

                    case "Animations_Flowing":
                        flowing_2.Fill = new SolidColorBrush(Color.FromArgb(Brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;

                    case "Animations_Whirling":
                        whirling2.Fill = new SolidColorBrush(Color.FromArgb(Brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;

                    case "Animations_Twisting":
                        twisting2.Fill = new SolidColorBrush(Color.FromArgb(Brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;

                    // FadeIn ignores In_ColorValue's channels and takes the first two colours of
                    // the main window's multi-colour array, though the alpha still comes from
                    // In_ColorValue.
                    case "Animations_FadeIn":
                        fade_in2.Fill = new SolidColorBrush(Color.FromArgb(Brightness, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                        fade_in2_1.Fill = new SolidColorBrush(Color.FromArgb(Brightness, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                        break;
                }

                this.Animation.Visibility = Visibility.Visible;
                if (bRainbowMode)
                {
                    //  彩虹模式特殊處理
                    if (ItemStylesName[In_StyleIndex].Equals("Animations_Marquee") || ItemStylesName[In_StyleIndex].Equals("Animations_Meteor") ||
                         ItemStylesName[In_StyleIndex].Equals("Animations_Stack") || ItemStylesName[In_StyleIndex].Equals("Animations_Flowing") ||
                         ItemStylesName[In_StyleIndex].Equals("Animations_Whirling") || ItemStylesName[In_StyleIndex].Equals("Animations_Twisting") ||
                         ItemStylesName[In_StyleIndex].Equals("Animations_Rhythm"))
                    {
                        // In rainbow mode, these seven styles use a separate resource key with
                        // "_rainbow" appended, for example "Animations_Meteor_rainbow". The other
                        // styles use the plain key.
                        Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex] + "_rainbow") as Storyboard;
                    }
                    else
                        Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                }
                else
                    Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;

                // TryFindResource gives null for a missing key or a resource that is not a
                // Storyboard. In that case nothing plays, yet the animation layer stays visible.
                if (Array_Storyboard[0] != null)
                    Array_Storyboard[0].Begin();
            }
            else
            {
                StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
                if (In_AllArea || In_Area == 0)
                {
                    // The fill is applied even when no Style resource of that name is found.
                    path2.Fill = new SolidColorBrush(Color.FromArgb(Brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                    if (StyleResource != null)
                    {
                        // The Tag goes to "Stop" before the new Style is set and to "Start" after,
                        // with the same blocking pause in between.
                        path2.Tag = "Stop";
                        System.Threading.Thread.Sleep(SleepTime);
                        path2.Style = StyleResource;
                        path2.Tag = "Start";
                    }
                }
            }
        }
    }
}
