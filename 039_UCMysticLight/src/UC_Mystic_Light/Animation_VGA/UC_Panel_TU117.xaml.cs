/*
 * Lights the single PathUp path with a named style chosen by index, with no setup beyond the XAML
 * content.
 */
namespace UC_Mystic_Light.Animation_VGA
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Threading;
    using static UC_Mystic_Light.MainData;

    
    /// <summary>
    /// UC_Panel_TU117.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_TU117 : UserControl 
    {
        Style StyleResource;


        int SleepTime = 10;
        string[] ItemStylesName = new string[] { 
            "Animation_Off" , "Animation_NoAnimation", "Animation_Breathing", "Animation_Flashing", "Animation_Doubleflashing", "Animation_Random"
        };
        public UC_Panel_TU117()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// In_StyleIndex indexes ItemStylesName directly and must be 0 to 5. The fill is always
        /// white, and In_ColorValue only decides alpha: 0 for all-zero black and 255 otherwise. Tag
        /// goes to "Stop" and the thread sleeps SleepTime ms. Only a found style is applied,
        /// followed by Tag "Start".
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, Int32 In_Area, Int32 In_StyleIndex,  byte[] In_ColorValue, bool bRainbowMode = false)
        {
           
                StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
                    byte Alpha = 255;
                    if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
                        Alpha = 0;
                        PathUp.Tag = "Stop";
                        Thread.Sleep(SleepTime);
                        PathUp.Fill = new SolidColorBrush(Color.FromArgb(Alpha, 255, 255, 255));
                        if (StyleResource != null)
                        {
                            PathUp.Style = StyleResource;
                            PathUp.Tag = "Start";
                        }
                
            
        }
     
    }
}
