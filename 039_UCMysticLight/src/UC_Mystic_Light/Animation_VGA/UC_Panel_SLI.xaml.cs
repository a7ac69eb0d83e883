/*
 * Lights a single path, Path, for an SLI panel with a style chosen by index, optionally using a
 * fixed default color instead of the given one.
 */
namespace UC_Mystic_Light.Animation_VGA
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Shapes;
    using System.Threading;
    using static UC_Mystic_Light.MainData;

    
    /// <summary>
    /// UC_Panel_SLI.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_SLI : UserControl 
    {
        Style StyleResource;


        int SleepTime = 10;
        /// <summary>
        /// In_StyleIndex must be 0 to 6. Index 6, "Animations_Default", has no style of its own and
        /// is handled below.
        /// </summary>
        string[] ItemStylesName = new string[] { "Animation_Off" , "Animation_NoAnimation", "Animation_Breathing", "Animation_Flashing", "Animation_Doubleflashing", "Animation_Random", "Animations_Default" };

        public UC_Panel_SLI()
        {
            this.InitializeComponent();
            
        }
        public void SetStyleEffect(bool In_AllArea, Int32 In_Area, Int32 In_StyleIndex,  byte[] In_ColorValue)
        {
                StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
                    byte Alpha = 255;
                    if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
                        Alpha = 0;
                    Path.Tag = "Stop";
                    Thread.Sleep(SleepTime);
                    // The default effect uses the "Animation_NoAnimation" style and the fixed
                    // color (69, 200, 0) instead of In_ColorValue. Alpha still comes from whether
                    // In_ColorValue is black, so black input hides it.
                    if (ItemStylesName[In_StyleIndex].Equals("Animations_Default")) 
                    {
                        StyleResource = TryFindResource("Animation_NoAnimation") as Style;
                        Path.Fill = new SolidColorBrush(Color.FromArgb(Alpha, 69, 200, 00));
                    }
                    else
                    {
                        Path.Fill = new SolidColorBrush(Color.FromArgb(Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    }
                    // Without a found style, the path keeps its previous style and stays at Tag
                    // "Stop", though the new fill is already set.
                    if (StyleResource != null)
                    {
                        Path.Style = StyleResource;
                        Path.Tag = "Start";
                    }
        }
    }
}
