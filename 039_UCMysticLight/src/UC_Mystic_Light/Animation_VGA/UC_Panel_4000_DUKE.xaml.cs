/*
 * Shows a graphics card picture loaded from a fixed folder under Program Files (x86) and lights
 * one path, PathUp, with a named style chosen by index. The constructor loads the picture and logs
 * any failure instead of throwing.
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
    /// UC_Panel_4000_DUKE.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_4000_DUKE : UserControl 
    {
        Style StyleResource;


        int SleepTime = 10;
        /// <summary>
        /// In_StyleIndex indexes this table directly, so it must be 0 to 5; for example, 2 selects
        /// "Animation_Breathing".
        /// </summary>
        string[] ItemStylesName = new string[] { 
            "Animation_Off" , "Animation_NoAnimation", "Animation_Breathing", "Animation_Flashing", "Animation_Doubleflashing", "Animation_Random"
        };
        public UC_Panel_4000_DUKE()
        {
            this.InitializeComponent();
            try
            {
                System.Windows.Media.Imaging.BitmapImage logo = new System.Windows.Media.Imaging.BitmapImage();
                logo.BeginInit();
                logo.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                logo.UriSource = new Uri(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_VGA", "DUKE_3X 4060.png"));

                logo.EndInit();

                bg.Source = logo;
            }
            catch (Exception ex)
            {
                MainData.LogMessage.WriteErrLog(ex.ToString());
            }
        }

        /// <summary>
        /// Only whether In_ColorValue is all zero matters here. Black gives alpha 0 and anything
        /// else gives 255, and the fill is always white at that alpha. Tag goes to "Stop" and the
        /// thread sleeps SleepTime ms. The style and Tag "Start" are applied only when the resource
        /// was found; otherwise the path keeps its old style with Tag "Stop".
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
