/*
 * Shows a lighting preview on a single Path shape from a style index and an RGB color.
 * SetStyleEffect looks up the Style named in ItemStylesName and sets the Tag to "Stop". After a
 * short pause it applies the fill color, then the style, and sets the Tag to "Start". In_AllArea
 * and In_Area are not read.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.IO;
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
    /// Interaction logic for UC_Panel_SLI.xaml
    /// </summary>
    public partial class UC_Panel_SLI : System.Windows.Controls.UserControl
    {
        public UC_Panel_SLI()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// Valid In_StyleIndex values are 0 to 6. Index 6, "Animations_Default", is handled
        /// specially below.
        /// </summary>
        string[] ItemStylesName = new string[] { "Animation_Off", "Animation_NoAnimation", "Animation_Breathing", "Animation_Flashing", "Animation_Doubleflashing", "Animation_Random", "Animations_Default" };

        Style StyleResource; 
        int SleepTime = 10; 


        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // The lookup happens before the Tag is set to Stop. For index 6 the result is replaced
            // a few lines down.
            StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
            byte gamma = 0xFF;
            // An all-zero color gives alpha 0, so the fill becomes transparent. This holds even
            // for the fixed default color.
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0) 
            {
                gamma = 0x00;
            }
            Path.Tag = "Stop";
            Thread.Sleep(SleepTime);

            // The default style shows the NoAnimation style with the fixed RGB color 0x45, 0xC8,
            // 0x00 in place of In_ColorValue.
            if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
            {
                StyleResource = TryFindResource("Animation_NoAnimation") as Style;
                Path.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(gamma, 0x45, 0xC8, 0x00));
            }
            else
            {
            Path.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(gamma, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
        }
           
            // When no Style resource exists, the Path keeps its new fill but stays tagged "Stop".
            if (StyleResource != null)
            {
                Path.Style = StyleResource;
                Path.Tag = "Start";
            }
           
        }
      }
}
