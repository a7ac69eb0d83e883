/*
 * Previews an effect on six shapes, Path1 to Path6: SetStyleEffect turns a style index into a
 * resource key, then either begins a Storyboard or assigns a Style to every path and recolours
 * them from three RGB bytes. Keys starting with "Animations" take the storyboard path and the rest
 * take the style path. The single storyboard slot carries over between calls, so each call can
 * stop the previous animation first. Positive areas are ignored, and the style path acts only for
 * area 0.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Runtime.Serialization.Json;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_B915_1.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_B915_1 : UserControl
    {
        /// <summary>
        /// Storyboard begun by the last call, kept so the next call can stop it; only slot 0 is
        /// used.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[1];
        /// <summary>
        /// Set only on the style path; null when the key has no Style resource.
        /// </summary>
        private Style StyleResource;
        /// <summary>
        /// Milliseconds the calling thread sleeps after the Tags are set to "Stop".
        /// </summary>
        private int SleepTime = 10;
        /// <summary>
        /// There are 14 keys, so In_StyleIndex must be 0 to 13 or the lookup throws
        /// IndexOutOfRangeException. "Animation_Music" at index 8 has no s, so it takes the style
        /// path.
        /// </summary>
        private string[] ItemStylesName = new string[] { "Animation_Off", "Animation_NoAnimation", "Animation_Breathing",
        "Animations_Marquee", "Animations_Meteor", "Animations_Lighting", "Animations_ColorShift", "Animations_Random","Animation_Music",
        "Animations_Kaleidoscope","Animations_Bricks","Animations_Waterfall","Animations_Pendulum","Animations_Default"};

        public UC_Panel_B915_1() {
            this.InitializeComponent();

        }

        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
             
            // Area 1 and above returns before the running storyboard is touched.
            if (In_Area > 0)
                { return; }

            for (int i = 0; i < Array_Storyboard.Length; i++) {
                if (Array_Storyboard[i] != null) { Array_Storyboard[i].Stop(); }
            }

            // Pure black (0,0,0) gets alpha 0, so it shows as a transparent fill; any other colour
            // is opaque.
            byte TransparentPercent = 255;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                TransparentPercent = 0x00;
            }


            // Prefix test: "Animations_Meteor" gives 0, while "Animation_Breathing" gives -1
            // because its tenth character is an underscore, not an s.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                // On this path the Tags stay "Stop"; they are not set back to "Start".
                Path1.Tag = "Stop"; Path2.Tag = "Stop"; Path3.Tag = "Stop"; Path4.Tag = "Stop"; Path5.Tag = "Stop"; Path6.Tag = "Stop";
                System.Threading.Thread.Sleep(SleepTime);
            
                // Only Random and Waterfall recolour; other storyboard effects keep the paths'
                // current Fill.
                if (ItemStylesName[In_StyleIndex].Equals("Animations_Random") || ItemStylesName[In_StyleIndex].Equals("Animations_Waterfall"))
                {
                    
                    Path1.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(TransparentPercent, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path2.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(TransparentPercent, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path3.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(TransparentPercent, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path4.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(TransparentPercent, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path5.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(TransparentPercent, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path6.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(TransparentPercent, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                }


                // A missing key stores null, so the next call has no storyboard to stop.
                Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as System.Windows.Media.Animation.Storyboard;
                
                if (Array_Storyboard[0] != null)
                {
                    Array_Storyboard[0].Begin();
                }

                return;
            }

            // For a negative area the call ends after this lookup, having only stopped the
            // storyboard.
            StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;

            if (In_Area > -1)
            {
                // Breathing ignores In_ColorValue and paints every path opaque red.
                if (ItemStylesName[In_StyleIndex].Equals("Animation_Breathing"))
                {
                    Path1.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(255, 0xFF, 0, 0));
                    Path2.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(255, 0xFF, 0, 0));
                    Path3.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(255, 0xFF, 0, 0));
                    Path4.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(255, 0xFF, 0, 0));
                    Path5.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(255, 0xFF, 0, 0));
                    Path6.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(255, 0xFF, 0, 0));
                }
                else {
                    Path1.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(TransparentPercent, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path2.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(TransparentPercent, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path3.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(TransparentPercent, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path4.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(TransparentPercent, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path5.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(TransparentPercent, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path6.Fill = new System.Windows.Media.SolidColorBrush(Color.FromArgb(TransparentPercent, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                }

                // Without a Style resource the fills still change, but opacity, Tag and Style keep
                // their old values.
                if (StyleResource != null)
                {
                    // Off hides the paths with opacity 0; any other style makes them fully opaque.
                    Path1.Opacity = (ItemStylesName[In_StyleIndex].Equals("Animation_Off"))?0:1;
                    Path2.Opacity = (ItemStylesName[In_StyleIndex].Equals("Animation_Off")) ? 0 : 1;
                    Path3.Opacity = (ItemStylesName[In_StyleIndex].Equals("Animation_Off")) ? 0 : 1;
                    Path4.Opacity = (ItemStylesName[In_StyleIndex].Equals("Animation_Off")) ? 0 : 1;
                    Path5.Opacity = (ItemStylesName[In_StyleIndex].Equals("Animation_Off")) ? 0 : 1;
                    Path6.Opacity = (ItemStylesName[In_StyleIndex].Equals("Animation_Off")) ? 0 : 1;

                    // The Style is swapped between Tag "Stop" and Tag "Start", with a SleepTime
                    // pause after Stop.
                    Path1.Tag = "Stop"; Path2.Tag = "Stop"; Path3.Tag = "Stop"; Path4.Tag = "Stop"; Path5.Tag = "Stop"; Path6.Tag = "Stop";
                    System.Threading.Thread.Sleep(SleepTime);
                    Path1.Style = StyleResource;
                    Path2.Style = StyleResource;
                    Path3.Style = StyleResource;
                    Path4.Style = StyleResource;
                    Path5.Style = StyleResource;
                    Path6.Style = StyleResource;
                    Path1.Tag = "Start"; Path2.Tag = "Start"; Path3.Tag = "Start"; Path4.Tag = "Start"; Path5.Tag = "Start"; Path6.Tag = "Start";
                }
            }

        }
    }
}
