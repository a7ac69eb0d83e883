/*
 * Applies a lighting effect and colour to the single Path shape. It looks up the named Style and
 * derives alpha from the colour. It tags Path "Stop", sleeps briefly, sets the fill, then applies
 * the Style and tags "Start". The default entry swaps in the no-animation style with a fixed
 * colour.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace UC_Mystic_Light.Animation_VGA
{
    /// <summary>
    /// UC_Panel_NV_Public.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_NV_Public : UserControl
    {
        private Style StyleResource;
        private int SleepTime = 10;

        /// <summary>
        /// Valid In_StyleIndex values are 0–6. This list has no "Animations" storyboards, so every
        /// entry is looked up as a Style.
        /// </summary>
        private string[] ItemStylesName = { "Animation_Off", "Animation_NoAnimation", "Animation_Breathing", "Animation_Flashing", "Animation_Doubleflashing", "Animation_Random", "Animations_Default" };

        public UC_Panel_NV_Public()
        {
            InitializeComponent();
        }

        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // Lookup happens before the reset, and the default case replaces this result below.
            StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
            byte ColorTranslucent = 0xFF;
            // Alpha is taken from In_ColorValue even in the default case, so black input hides the
            // fixed default colour too.
            if ((In_ColorValue[0] == 0) && (In_ColorValue[1] == 0) && (In_ColorValue[2] == 0))
            {
                ColorTranslucent = 0;
            }
            // 簡易重設機制
            Path.Tag = "Stop";

            System.Threading.Thread.Sleep(SleepTime);

            // Default means a static fill with the literal RGB below, using the
            // "Animation_NoAnimation" style.
            if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
            {
                StyleResource = TryFindResource("Animation_NoAnimation") as Style;
                Path.Fill = new SolidColorBrush(Color.FromArgb(ColorTranslucent, 0x45, 0xC8, 0x00));
            }
            else
            {
                Path.Fill = new SolidColorBrush(Color.FromArgb(ColorTranslucent, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
            }

            // When no Style resource is found, Path keeps its old Style and its Tag stays "Stop",
            // but the new fill still shows.
            if (StyleResource != null)
            {
                // 簡易重設機制
                Path.Style = StyleResource;
                Path.Tag = "Start";
            }
        }
    }
}
