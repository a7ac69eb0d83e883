/*
 * Recolors and restyles two paths, Path_extend and Path1, to show one lighting effect picked by
 * index into ItemStylesName. SetStyleEffect tags both paths Stop, waits SleepTime milliseconds and
 * sets their fill. It then applies the looked-up style and tags them Start only when that style
 * was found.
 */
namespace UC_Dynamic.Animation_MB
{
    using System;
    using System.CodeDom.Compiler;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Threading;

    public partial class UC_Panel_7A38_3_B450M : UserControl
    {
        Style StyleResource;
        int SleepTime = 10;
        /// <summary>
        /// Order matters because SetStyleEffect indexes this array directly with In_StyleIndex, so
        /// the index must be 0 to 8. The last entry is not applied as a style; it is shown as no
        /// animation on white.
        /// </summary>
        string[] ItemStylesName = new string[]{
            "Animation_Off",
            "Animation_Breathing",
            "Animation_Flashing",
            "Animation_Doubleflashing",
            "Animation_NoAnimation",
            "Animation_CPUTemp",
            "Animation_Random",
            "Animation_Music",
            "Animations_Default"};

        public UC_Panel_7A38_3_B450M()
        {
            this.InitializeComponent();
        }

        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {

            StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;

            // A color of 0,0,0 is drawn fully transparent rather than black, and this also holds
            // in the default white case. For example {0,0,0} gives opacity 0, while {0,0,1} gives
            // 0xFF.
            byte opacity = 0xFF;
            if ((In_ColorValue[0] == 0) && (In_ColorValue[1] == 0) && (In_ColorValue[2] == 0))
            {
                opacity = 0;
            }

            Path_extend.Tag = "Stop";
            Path1.Tag = "Stop";
            Thread.Sleep(SleepTime);

            if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
            {
                StyleResource = TryFindResource("Animation_NoAnimation") as Style;
                Path_extend.Fill = new SolidColorBrush(Color.FromArgb(opacity, 0xFF, 0xFF, 0xFF));
                Path1.Fill = new SolidColorBrush(Color.FromArgb(opacity, 0xFF, 0xFF, 0xFF));
            }
            else
            {
                Path_extend.Fill = new SolidColorBrush(Color.FromArgb(opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                Path1.Fill = new SolidColorBrush(Color.FromArgb(opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
            }

            // If the style lookup fails, both paths keep their previous Style and stay tagged
            // Stop, though their fill has already changed.
            if (StyleResource != null)
            {
                Path1.Style = StyleResource;
                Path_extend.Style = StyleResource;

                Path_extend.Tag = "Start";
                Path1.Tag = "Start";
            }
        }
    }
}
