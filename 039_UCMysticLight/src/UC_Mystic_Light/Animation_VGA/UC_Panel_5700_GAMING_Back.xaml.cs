/*
 * Previews lighting effects for area 0 of the panel. SetStyleEffect first stops any storyboard an
 * earlier call started and picks the alpha from the incoming colour. Names starting with
 * "Animations" then start a Storyboard resource, which is kept in Array_Storyboard so the next
 * call can stop it. Every other name applies a Style to Path_all, with its Tag set to "Stop", a
 * short sleep, then "Start".
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light.Animation_VGA
{
    /// <summary>
    /// UC_Panel_5700_GAMING_Back.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_5700_GAMING_Back : UserControl
    {
        private Style StyleResource;
        /// <summary>
        /// One slot, holding the storyboard started by the last call; the next call stops it before
        /// choosing a new effect.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[1];
        /// <summary>
        /// Milliseconds the UI thread blocks after Tag is set to "Stop" and before the new effect
        /// is applied.
        /// </summary>
        private int SleepTime = 10;

        /// <summary>
        /// Indexed by In_StyleIndex, so an index outside 0–9 throws. Indexes 1 and 9 name the same
        /// resource.
        /// </summary>
        private string[] ItemStylesName = {
            "Animation_Off","Animations_Rainbow","Animations_Magic","Animations_ColorShift",
            "Animations_FadeIn","Animation_NoAnimation","Animation_Breathing","Animation_Flashing",
            "Animation_Doubleflashing" ,"Animations_Rainbow"
        };

        public UC_Panel_5700_GAMING_Back()
        {
            this.InitializeComponent();
        }

        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue, bool bRainbowMode = false)
        {
            // Example: In_AllArea false and In_Area 2 returns with nothing stopped or changed.
            if (!In_AllArea && In_Area != 0)
            {
                return;
            }

            foreach (var s in Array_Storyboard)
            {
                if (s != null)
                {
                    s.Stop();
                }
            }

            // Pure black (0,0,0) becomes alpha 0, so the shape turns transparent instead of black.
            byte ColorTranslucent = 0xFF;
            if ((In_ColorValue[0] == 0) && (In_ColorValue[1] == 0) && (In_ColorValue[2] == 0))
            {
                ColorTranslucent = 0;
            }

            Animation.Visibility = Visibility.Visible;
            // Matches only names starting with "Animations". "Animation_Off" gives -1, because
            // "Animation_" differs from "Animations".
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                // 簡易重設機制
                Path_all.Tag = "Stop";

                System.Threading.Thread.Sleep(SleepTime);

                switch (ItemStylesName[In_StyleIndex])
                {
                case "Animations_FadeIn":
                    // Both colours come from the main window's Array_MultiColorValue. Only the
                    // alpha depends on In_ColorValue.
                    FadeIn1.Fill = new SolidColorBrush(Color.FromArgb(ColorTranslucent, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                    FadeIn2.Fill = new SolidColorBrush(Color.FromArgb(ColorTranslucent, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                    break;
                }

                // The storyboard branch hides Animation; the style branch leaves it visible from
                // the line above.
                Animation.Visibility = Visibility.Hidden;
                // TryFindResource yields null for a missing key, so nothing plays.
                Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                if (Array_Storyboard[0] != null)
                {
                    Array_Storyboard[0].Begin();
                }
            }
            else
            {
                StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
                // The guard at the top already makes this true.
                if (In_AllArea || In_Area == 0)
                {
                    Path_all.Fill = new SolidColorBrush(Color.FromArgb(ColorTranslucent, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    if (StyleResource != null)
                    {
                        // 簡易重設機制
                        Path_all.Tag = "Stop";
                        
                        System.Threading.Thread.Sleep(SleepTime);

                        Path_all.Style = StyleResource;

                        // 簡易重設機制
                        Path_all.Tag = "Start";
                    }
                }
            }
        }       
    }
}
