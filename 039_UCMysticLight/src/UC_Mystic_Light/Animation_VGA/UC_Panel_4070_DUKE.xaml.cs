/*
 * Shows a graphics-card picture and previews a lighting style by swapping the WPF Style of one
 * shape, PathUp, looked up by index from a list of resource keys. The constructor loads the
 * picture from a fixed file and logs any failure. SetStyleEffect marks PathUp's Tag "Stop", blocks
 * briefly, resets its fill to white, then applies the found style and marks the Tag "Start".
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace UC_Mystic_Light.Animation_VGA
{
    public partial class UC_Panel_4070_DUKE : UserControl
    {
        /// <summary>
        /// This is the time in milliseconds that the calling thread is blocked between setting Tag
        /// to "Stop" and changing the fill and style.
        /// </summary>
        private int SleepTime = 10;

        private Style StyleResource;

        private string[] ItemStylesName = { "Animation_Off", "Animation_NoAnimation", "Animation_Breathing", "Animation_Flashing", "Animation_Doubleflashing", "Animation_Random" };

        public UC_Panel_4070_DUKE()
        {
            InitializeComponent();

            //顯示顯卡型號圖片
            try
            {
                System.Windows.Media.Imaging.BitmapImage imgSource_Rrgb = new System.Windows.Media.Imaging.BitmapImage();
                imgSource_Rrgb.BeginInit();
                imgSource_Rrgb.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                imgSource_Rrgb.UriSource = new Uri(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\MSI Center\Mystic Light\Images\MiddleZone\Style_Button_VGA", "DUKE_3X 4070.png"));
                imgSource_Rrgb.EndInit();
                bg.Source = imgSource_Rrgb;
            }
            catch (Exception ex)
            {
                MainData.LogMessage.WriteErrLog(ex.ToString());
            }
        }

        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue, bool bRainbowMode = false)
        {
            // In_StyleIndex indexes ItemStylesName directly, so it must be 0 to 5. For example, 2
            // looks up "Animation_Breathing", while 6 throws before anything changes.
            StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;

            byte bAlpha = 255;

            // The fill is always white, so the input colour matters only as a test for pure black,
            // which gives alpha 0.
            if ((0 == In_ColorValue[0]) && (0 == In_ColorValue[1]) && (0 == In_ColorValue[2]))
            {
                bAlpha = 0;
            }

            PathUp.Tag = "Stop";
            Thread.Sleep(SleepTime);
            PathUp.Fill = new SolidColorBrush(Color.FromArgb(bAlpha, 255, 255, 255));

            // If no Style resource has that key, PathUp keeps its previous style and its Tag stays
            // "Stop".
            if (null != StyleResource)
            {
                PathUp.Style = StyleResource;
                PathUp.Tag = "Start";
            }
        }
    }
}
