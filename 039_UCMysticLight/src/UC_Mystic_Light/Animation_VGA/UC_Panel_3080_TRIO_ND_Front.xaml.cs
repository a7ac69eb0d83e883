/*
 * Drives the lighting preview of a graphics card's front panel from a style index, an RGB color
 * and area flags. Names beginning with "Animations" start a Storyboard resource. Other names apply
 * a Style resource to four panel shapes. The one-slot storyboard array keeps the running animation
 * so the next call can stop it first. The ItemStylesName table maps each index to both its branch
 * and its resource key.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light.Animation_VGA
{
    /// <summary>
    /// UC_Panel_3080_TRIO_ND_Front.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_3080_TRIO_ND_Front : UserControl
    {
        private Style StyleResource;
        /// <summary>
        /// Holds at most one running storyboard. Only slot 0 is ever assigned, and each
        /// SetStyleEffect call for area 1 stops it before anything else.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[1];
        /// <summary>
        /// Milliseconds the calling thread sleeps after Tag is set to Stop and before fills or
        /// styles change.
        /// </summary>
        private int SleepTime = 10;
        /// <summary>
        /// Indexed by In_StyleIndex, so valid indices run 0 to 13, and each name doubles as a
        /// resource key. "Animation_Off" and the other singular "Animation_" names take the style
        /// branch. Index 13 repeats index 1.
        /// </summary>
        private string[] ItemStylesName = new string[14] { @"Animation_Off", @"Animations_Rainbow", @"Animations_Magic", @"Animations_Patrolling", @"Animations_Streaming", @"Animations_Lightning", @"Animations_Flowing", @"Animations_Whirling",
        @"Animations_FadeIn", "Animation_NoAnimation", "Animation_Breathing", "Animation_Flashing", "Animation_Doubleflashing", "Animations_Rainbow" };

        //--------------------------------------------------
        public UC_Panel_3080_TRIO_ND_Front()
        {
            this.InitializeComponent();
        }
        
        /// <summary>
        /// Only area 1 or the all-area flag has any effect; other areas return unchanged.
        /// In_ColorValue must hold at least three bytes, read as red, green and blue.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea,int In_Area ,int In_StyleIndex,byte[] In_ColorValue, bool bRainbowMode = false)
        {
            if (In_AllArea || In_Area == 1)
            {
                for (var i = 0; i < Array_Storyboard.Length; ++i) { if (Array_Storyboard[i] != null) { Array_Storyboard[i].Stop(); } }
                // Pure black means off: {0,0,0} gives alpha 0 so the shapes turn transparent,
                // while {0,0,1} keeps alpha 255.
                byte byteOpacity = 255; if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0 ){ byteOpacity = 0; }
                // Hidden while the new effect is set up, and shown again only in the storyboard
                // branch.
                Animation.Visibility = Visibility.Hidden;
                // IndexOf == 0 means the name begins with "Animations"; the plural prefix alone
                // separates the two branches.
                if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
                {
                    msi.Tag = "Stop";
                    Front1.Tag = "Stop";
                    Front2.Tag = "Stop";
                    side.Tag = "Stop";
                    System.Threading.Thread.Sleep(SleepTime);

                    switch (ItemStylesName[In_StyleIndex])
                    {
                        // Each listed animation recolors its own shapes with the passed color.
                        // Rainbow, Magic, Streaming and Lightning match no case and keep their
                        // existing fills.
                        case "Animations_Patrolling": msi3.Fill = new SolidColorBrush(Color.FromArgb(byteOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2])); Front7.Fill = new SolidColorBrush(Color.FromArgb(byteOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2])); Front8.Fill = new SolidColorBrush(Color.FromArgb(byteOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2])); side_2.Fill = new SolidColorBrush(Color.FromArgb(byteOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2])); break;
                        case "Animations_Flowing": msi5.Fill = new SolidColorBrush(Color.FromArgb(byteOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2])); Front11.Fill = new SolidColorBrush(Color.FromArgb(byteOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2])); Front12.Fill = new SolidColorBrush(Color.FromArgb(byteOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2])); side_4.Fill = new SolidColorBrush(Color.FromArgb(byteOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2])); break;
                        case "Animations_Whirling": msi7.Fill = new SolidColorBrush(Color.FromArgb(byteOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2])); Front15.Fill = new SolidColorBrush(Color.FromArgb(byteOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2])); Front16.Fill = new SolidColorBrush(Color.FromArgb(byteOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2])); side_6.Fill = new SolidColorBrush(Color.FromArgb(byteOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2])); break;
                        case "Animations_FadeIn":
                            // FadeIn reads two colors from the main window's multi-color array,
                            // but its alpha still comes from In_ColorValue, so a black passed
                            // color hides both.
                            Color1.Fill = new SolidColorBrush(Color.FromArgb(byteOpacity, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                            Color2.Fill = new SolidColorBrush(Color.FromArgb(byteOpacity, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                            side_8.Fill = new SolidColorBrush(Color.FromArgb(byteOpacity, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                            side_8_Copy.Fill = new SolidColorBrush(Color.FromArgb(byteOpacity, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                            break;
                    }
                    Animation.Visibility = Visibility.Visible;

                    // In rainbow mode, Flowing and Whirling look up the key with a "_rainbow"
                    // suffix, e.g. "Animations_Flowing_rainbow"; other names ignore the flag.
                    if (bRainbowMode && (ItemStylesName[In_StyleIndex].Equals("Animations_Flowing") || ItemStylesName[In_StyleIndex].Equals("Animations_Whirling")))
                        Array_Storyboard[0] = this.TryFindResource(ItemStylesName[In_StyleIndex] + "_rainbow") as Storyboard;
                    else
                        Array_Storyboard[0] = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                    // A missing resource leaves the slot null, so nothing runs and the next call's
                    // stop loop skips it.
                    if (Array_Storyboard[0] != null) { Array_Storyboard[0].Begin(); }
                }
                else
                {
                    // Null when no Style has this key; the fills below are applied either way.
                    StyleResource = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Style;

                    if (In_AllArea || In_Area == 1)
                    {
                        msi.Fill = new SolidColorBrush(Color.FromArgb(byteOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2])); Front1.Fill = new SolidColorBrush(Color.FromArgb(byteOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2])); Front2.Fill = new SolidColorBrush(Color.FromArgb(byteOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2])); side.Fill = new SolidColorBrush(Color.FromArgb(byteOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource != null)
                        {
                            // Tag goes to Stop, the thread sleeps, the style is swapped, then Tag
                            // goes to Start, in the same order on all four shapes.
                            msi.Tag = "Stop"; Front1.Tag = "Stop"; Front2.Tag = "Stop"; side.Tag = "Stop";
                            System.Threading.Thread.Sleep(SleepTime);
                            msi.Style = StyleResource; Front1.Style = StyleResource; Front2.Style = StyleResource; side.Style = StyleResource;
                            msi.Tag = "Start"; Front1.Tag = "Start"; Front2.Tag = "Start"; side.Tag = "Start";
                        }
                    }
                }
            }
        }
    }
}
