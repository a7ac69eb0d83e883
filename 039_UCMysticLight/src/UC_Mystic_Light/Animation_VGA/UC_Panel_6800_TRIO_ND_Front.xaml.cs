/*
 * Previews lighting effects for area 1 of the panel. This area spans the shapes msi, Front1,
 * Front2 and side. SetStyleEffect stops the previous storyboard and derives the alpha from the
 * incoming colour. For "Animations" names it recolours the shapes that effect uses, then starts
 * the matching Storyboard, or its "_rainbow" variant. Other names fill the four base shapes and
 * apply a shared Style between Tag values "Stop" and "Start". Array_Storyboard carries the running
 * storyboard from one call to the next.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light.Animation_VGA
{
    /// <summary>
    /// UC_Panel_6800_TRIO_ND_Front.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_6800_TRIO_ND_Front : UserControl
    {
        private Style StyleResource;
        /// <summary>
        /// Remembers the storyboard begun by the last call so the next call can stop it first.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[1];
        /// <summary>
        /// Blocking pause, in milliseconds, between tagging the shapes "Stop" and applying the new
        /// effect.
        /// </summary>
        private int SleepTime = 10;

        /// <summary>
        /// In_StyleIndex picks an entry, so valid indexes are 0–13. Entries 1 and 13 name the same
        /// resource.
        /// </summary>
        private string[] ItemStylesName = {
            "Animation_Off","Animations_Rainbow","Animations_Magic","Animations_Patrolling","Animations_Streaming","Animations_Lightning","Animations_Flowing","Animations_Whirling","Animations_FadeIn",
            "Animation_NoAnimation","Animation_Breathing","Animation_Flashing","Animation_Doubleflashing" ,"Animations_Rainbow"
        };

        public UC_Panel_6800_TRIO_ND_Front()
        {
            this.InitializeComponent();
        }

        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue, bool bRainbowMode = false)
        {
            // Without all areas, only area 1 proceeds; for example, In_Area 0 returns at once.
            if (!In_AllArea && In_Area != 1)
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

            // Black input gives alpha 0, which makes every filled shape transparent.
            byte ColorTranslucent = 0xFF;
            if ((In_ColorValue[0] == 0) && (In_ColorValue[1] == 0) && (In_ColorValue[2] == 0))
            {
                ColorTranslucent = 0;
            }

            Animation.Visibility = Visibility.Visible;
            // True only for names beginning "Animations"; the "Animation_" names go to the Style
            // branch below.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                // 簡易重設機制!             
                msi.Tag = Front1.Tag = Front2.Tag = side.Tag = "Stop";

                System.Threading.Thread.Sleep(SleepTime);

                switch (ItemStylesName[In_StyleIndex])
                {
                    // Patrolling, Flowing and Whirling each recolour their own set of four shapes
                    // with In_ColorValue. Other animations keep their current fills.
                    case "Animations_Patrolling":
                        msi3.Fill = new SolidColorBrush(Color.FromArgb(ColorTranslucent, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Front7.Fill = new SolidColorBrush(Color.FromArgb(ColorTranslucent, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Front8.Fill = new SolidColorBrush(Color.FromArgb(ColorTranslucent, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        side_2.Fill = new SolidColorBrush(Color.FromArgb(ColorTranslucent, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Flowing":
                        msi5.Fill = new SolidColorBrush(Color.FromArgb(ColorTranslucent, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Front11.Fill = new SolidColorBrush(Color.FromArgb(ColorTranslucent, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Front12.Fill = new SolidColorBrush(Color.FromArgb(ColorTranslucent, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        side_4.Fill = new SolidColorBrush(Color.FromArgb(ColorTranslucent, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Whirling":
                        msi7.Fill = new SolidColorBrush(Color.FromArgb(ColorTranslucent, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Front15.Fill = new SolidColorBrush(Color.FromArgb(ColorTranslucent, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Front16.Fill = new SolidColorBrush(Color.FromArgb(ColorTranslucent, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        side_6.Fill = new SolidColorBrush(Color.FromArgb(ColorTranslucent, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    // FadeIn alternates the two main-window colours: entry 0 goes to Color1 and
                    // side_8, entry 1 to Color2 and side_8_Copy.
                    case "Animations_FadeIn":
                        Color1.Fill = new SolidColorBrush(Color.FromArgb(ColorTranslucent, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                        Color2.Fill = new SolidColorBrush(Color.FromArgb(ColorTranslucent, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                        side_8.Fill = new SolidColorBrush(Color.FromArgb(ColorTranslucent, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                        side_8_Copy.Fill = new SolidColorBrush(Color.FromArgb(ColorTranslucent, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                        break;
                }

                // The Animation element is hidden for every storyboard effect, whether or not a
                // resource is found.
                Animation.Visibility = Visibility.Hidden;
                if (bRainbowMode)
                {
                    // Only Flowing and Whirling have a rainbow lookup. For example, Flowing with
                    // bRainbowMode looks up "Animations_Flowing_rainbow", while Patrolling uses
                    // its plain name either way.
                    if (ItemStylesName[In_StyleIndex].Equals("Animations_Flowing") || ItemStylesName[In_StyleIndex].Equals("Animations_Whirling"))
                    {
                        Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex] + "_rainbow") as Storyboard;
                    }
                    else
                    {
                        Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                    }
                }
                else
                {
                    Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                }
                // A missing resource leaves the slot null, so nothing plays and the next call has
                // nothing to stop.
                if (Array_Storyboard[0] != null)
                {
                    Array_Storyboard[0].Begin();
                }
            }
            else
            {
                StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
                // Already guaranteed by the guard at the top of the method.
                if (In_AllArea || In_Area == 1)
                {
                    msi.Fill = new SolidColorBrush(Color.FromArgb(ColorTranslucent, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Front1.Fill = new SolidColorBrush(Color.FromArgb(ColorTranslucent, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Front2.Fill = new SolidColorBrush(Color.FromArgb(ColorTranslucent, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    side.Fill = new SolidColorBrush(Color.FromArgb(ColorTranslucent, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    // The fills above still apply when no Style is found; only the Tag and Style
                    // steps are skipped.
                    if (StyleResource != null)
                    {
                        // 簡易重設機制!
                        msi.Tag = Front1.Tag = Front2.Tag = side.Tag = "Stop";
                        
                        System.Threading.Thread.Sleep(SleepTime);

                        // All four shapes share one Style instance, so they take the same effect
                        // together.
                        msi.Style = Front1.Style = Front2.Style = side.Style = StyleResource;

                        // 簡易重設機制!
                        msi.Tag = Front1.Tag = Front2.Tag = side.Tag = "Start";
                    }
                }
            }
        }
    }
}
