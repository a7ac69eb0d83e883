/*
 * Previews a lighting effect on a front panel drawing, either by playing a storyboard or by giving
 * four static shapes a new style. SetStyleEffect does all the work. It ignores any area other than
 * 1 and stops the storyboard that is running. It then works out an alpha value from the color and
 * branches on whether the chosen style name starts with "Animations". Animated styles recolor the
 * shapes tied to that style and start a storyboard looked up by name, which is kept so the next
 * call can stop it. Static styles color four shapes and swap their Style, with "Stop" and "Start"
 * Tag values set around the swap.
 */
using System.Windows.Controls;

namespace UC_Mystic_Light.Animation_VGA
{
    public partial class UC_Panel_3090_TRIO_ND16Pin_Front : UserControl
    {
        /// <summary>
        /// Holds the Style found by the latest static-style call; it is only read later in that
        /// same call.
        /// </summary>
        private System.Windows.Style StyleResource;
        /// <summary>
        /// One slot, which holds the storyboard started by the latest animated call, so the stop
        /// loop at the top of SetStyleEffect can halt it.
        /// </summary>
        private System.Windows.Media.Animation.Storyboard[] Array_Storyboard = new System.Windows.Media.Animation.Storyboard[1];
        /// <summary>
        /// Milliseconds the calling thread blocks after the Tags are set to "Stop".
        /// </summary>
        private int SleepTime = 10;
        /// <summary>
        /// Indexed by In_StyleIndex, and each name is also the resource key. Indexes 1 and 13 are
        /// both "Animations_Rainbow", so they select the same storyboard. An index outside 0–13
        /// throws IndexOutOfRangeException.
        /// </summary>
        private string[] ItemStylesName = new string[] {
            "Animation_Off", "Animations_Rainbow", "Animations_Magic",
            "Animations_Patrolling", "Animations_Streaming", "Animations_Lightning",
            "Animations_Flowing", "Animations_Whirling", "Animations_FadeIn",
            "Animation_NoAnimation", "Animation_Breathing", "Animation_Flashing",
            "Animation_Doubleflashing", "Animations_Rainbow"
        };

        public UC_Panel_3090_TRIO_ND16Pin_Front()
        {
            InitializeComponent();
        }

        /// <summary>
        /// In_ColorValue is read as R, G, B, so it needs at least three bytes. bRainbowMode only
        /// changes the result for the Flowing and Whirling styles.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue, bool bRainbowMode = false)
        {
            // This panel only answers area 1. For example, In_AllArea false with In_Area 2 returns
            // here, and any storyboard already running keeps running.
            if (!In_AllArea && In_Area != 1)
            {
                return;
            }

            // Stops the previous animation before the new effect is set up. The slot is null until
            // the first animated style starts.
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null)
                {
                    Array_Storyboard[i].Stop();
                }
            }

            // Pure black becomes fully transparent instead of opaque black. For example, {0,0,0}
            // gives alpha 0x00, while {0,0,1} gives 0xFF.
            byte opacity = 0xFF;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                opacity = 0x00;
            }

            // Hidden by default. Only the animated branch makes it visible again, so a static
            // style leaves it hidden.
            this.Animation.Visibility = System.Windows.Visibility.Hidden;

            // A match needs "Animations" at position 0. Names such as "Animation_Off" or
            // "Animation_Breathing" lack the "s", so they take the static branch.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                // Stop static styles
                pelravel.Tag = "Stop";
                Front1.Tag = "Stop";
                Front2.Tag = "Stop";
                side.Tag = "Stop";
                // This blocks the thread that owns these WPF elements for SleepTime milliseconds
                // after the static shapes are tagged "Stop".
                System.Threading.Thread.Sleep(SleepTime);

                // Rainbow, Magic, Streaming and Lightning have no case here, so they keep their
                // current fills and only start their storyboard.
                switch (ItemStylesName[In_StyleIndex])
                {
                    case "Animations_Patrolling":
                        pelravel3.Fill = new System.Windows.Media.SolidColorBrush(
                            System.Windows.Media.Color.FromArgb(opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Front7.Fill = new System.Windows.Media.SolidColorBrush(
                            System.Windows.Media.Color.FromArgb(opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Front8.Fill = new System.Windows.Media.SolidColorBrush(
                            System.Windows.Media.Color.FromArgb(opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        side_2.Fill = new System.Windows.Media.SolidColorBrush(
                            System.Windows.Media.Color.FromArgb(opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;

                    case "Animations_Flowing":
                        pelravel5.Fill = new System.Windows.Media.SolidColorBrush(
                            System.Windows.Media.Color.FromArgb(opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Front11.Fill = new System.Windows.Media.SolidColorBrush(
                            System.Windows.Media.Color.FromArgb(opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Front12.Fill = new System.Windows.Media.SolidColorBrush(
                            System.Windows.Media.Color.FromArgb(opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        side_4.Fill = new System.Windows.Media.SolidColorBrush(
                            System.Windows.Media.Color.FromArgb(opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;

                    case "Animations_Whirling":
                        pelravel7.Fill = new System.Windows.Media.SolidColorBrush(
                            System.Windows.Media.Color.FromArgb(opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Front15.Fill = new System.Windows.Media.SolidColorBrush(
                            System.Windows.Media.Color.FromArgb(opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Front16.Fill = new System.Windows.Media.SolidColorBrush(
                            System.Windows.Media.Color.FromArgb(opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        side_6.Fill = new System.Windows.Media.SolidColorBrush(
                            System.Windows.Media.Color.FromArgb(opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;

                    // FadeIn takes its two colors from the main window's Array_MultiColorValue,
                    // entries 0 and 1. Its alpha still comes from In_ColorValue, so a black
                    // In_ColorValue makes both colors transparent.
                    case "Animations_FadeIn":
                        Color1.Fill = new System.Windows.Media.SolidColorBrush(
                            System.Windows.Media.Color.FromArgb(opacity, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                        Color1_2.Fill = new System.Windows.Media.SolidColorBrush(
                            System.Windows.Media.Color.FromArgb(opacity, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                        Color1_3.Fill = new System.Windows.Media.SolidColorBrush(
                            System.Windows.Media.Color.FromArgb(opacity, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                        Color2.Fill = new System.Windows.Media.SolidColorBrush(
                            System.Windows.Media.Color.FromArgb(opacity, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                        Color2_2.Fill = new System.Windows.Media.SolidColorBrush(
                            System.Windows.Media.Color.FromArgb(opacity, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                        Color2_3.Fill = new System.Windows.Media.SolidColorBrush(
                            System.Windows.Media.Color.FromArgb(opacity, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                        side_8.Fill = new System.Windows.Media.SolidColorBrush(
                            System.Windows.Media.Color.FromArgb(opacity, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                        side_8_1.Fill = new System.Windows.Media.SolidColorBrush(
                            System.Windows.Media.Color.FromArgb(opacity, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                        break;
                }

                // Shown before the storyboard starts, and it stays shown even if no storyboard is
                // found.
                this.Animation.Visibility = System.Windows.Visibility.Visible;

                // Try to find rainbow variant
                if (bRainbowMode && (ItemStylesName[In_StyleIndex].Equals("Animations_Flowing") || ItemStylesName[In_StyleIndex].Equals("Animations_Whirling")))
                {
                    // The rainbow key adds "_rainbow", for example "Animations_Flowing_rainbow".
                    Array_Storyboard[0] = this.TryFindResource(ItemStylesName[In_StyleIndex]+"_rainbow") as System.Windows.Media.Animation.Storyboard;
                }
                else
                {
                    Array_Storyboard[0] = this.TryFindResource(ItemStylesName[In_StyleIndex]) as System.Windows.Media.Animation.Storyboard;
                }

                // The slot is null when the key is missing or the resource is not a Storyboard. In
                // that case nothing plays, and the next call has nothing to stop.
                if (Array_Storyboard[0] != null)
                {
                    Array_Storyboard[0].Begin();
                }
            }
            else
            {
                // The as cast gives null when the key is missing or the resource is not a Style.
                StyleResource = this.TryFindResource(ItemStylesName[In_StyleIndex]) as System.Windows.Style;

                if (In_AllArea || In_Area == 1)
                {
                    // The four shapes are colored even when StyleResource is null. The style swap
                    // below only happens when one is found.
                    pelravel.Fill = new System.Windows.Media.SolidColorBrush(
                        System.Windows.Media.Color.FromArgb(opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Front1.Fill = new System.Windows.Media.SolidColorBrush(
                        System.Windows.Media.Color.FromArgb(opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Front2.Fill = new System.Windows.Media.SolidColorBrush(
                        System.Windows.Media.Color.FromArgb(opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    side.Fill = new System.Windows.Media.SolidColorBrush(
                        System.Windows.Media.Color.FromArgb(opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                    if (StyleResource != null)
                    {
                        // The Tags are set to "Stop", the thread waits, the Style is replaced, and
                        // only then are the Tags set to "Start". This way each shape already has
                        // the new style when its Tag changes to "Start".
                        pelravel.Tag = "Stop";
                        Front1.Tag = "Stop";
                        Front2.Tag = "Stop";
                        side.Tag = "Stop";

                        System.Threading.Thread.Sleep(SleepTime);

                        pelravel.Style = StyleResource;
                        Front1.Style = StyleResource;
                        Front2.Style = StyleResource;
                        side.Style = StyleResource;

                        pelravel.Tag = "Start";
                        Front1.Tag = "Start";
                        Front2.Tag = "Start";
                        side.Tag = "Start";
                    }
                }
            }
        }
    }
}
