/*
 * Shows a lighting preview on the PathUp shape. The fill is always white, and the input color only
 * decides whether that white is opaque or transparent. SetStyleEffect looks up the Style named by
 * ItemStylesName and tags PathUp "Stop". After a short pause it sets the fill, applies the style
 * and tags PathUp "Start". In_AllArea, In_Area and bRainbowMode are not read.
 */
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Threading;
using Newtonsoft.Json.Linq;
using Microsoft.Win32;
using Newtonsoft.Json;

using ControlzEx;

using System.Windows.Resources;
using System.ServiceModel.Syndication;

using MahApps.Metro.Controls.Dialogs;
using MahApps.Metro.Controls;
using System.Management;

using System.Web.Script.Serialization;
using MS.WindowsAPICodePack.Internal;
using DeviceLED;


namespace UC_Dynamic.Animation_VGA
{
    /// <summary>
    /// Interaction logic for UC_Panel_TU117.xaml
    /// </summary>
    public partial class UC_Panel_TU117 : System.Windows.Controls.UserControl
    {
        public UC_Panel_TU117()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// Valid In_StyleIndex values are 0 to 5; any other value throws IndexOutOfRangeException.
        /// </summary>
        string[] ItemStylesName = new string[] { "Animation_Off", "Animation_NoAnimation", "Animation_Breathing", "Animation_Flashing", "Animation_Doubleflashing", "Animation_Random"};

        Style StyleResource;
        int SleepTime = 10; 


        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue, bool bRainbowMode = false)
        {
            StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
            byte gamma = 0xFF;
            // For example, {0,0,0} makes the white fill fully transparent, and any non-zero
            // channel makes it fully opaque.
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0) 
            {
                gamma = 0x00;
            }
            PathUp.Tag = "Stop";
            Thread.Sleep(SleepTime);

            PathUp.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(gamma, 0xFF, 0xFF, 0xFF));
            
            // A missing Style leaves PathUp with the new fill and the "Stop" tag.
            if (StyleResource != null)
            {
                PathUp.Style = StyleResource;
                PathUp.Tag = "Start";
            }
        }
      }
}
