/*
 * Drives a lighting preview of three shapes, pelravel, Front1 and Front2, plus an Animation
 * element, from a style index and an RGB color. SetStyleEffect ignores calls aimed at any single
 * area other than RearLogo and stops the one stored storyboard. It then maps the index through
 * ItemStylesName. Names starting with "Animations" show the Animation element and run a Storyboard
 * of that name. All other names are Styles: the three shapes get the color as their fill, then the
 * style between a "Stop" and a "Start" Tag.
 */
using System;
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
    /// Interaction logic for UC_Panel_P120_GAMING_Front.xaml
    /// </summary>
    public partial class UC_Panel_P120_GAMING_Front : System.Windows.Controls.UserControl
    {
        Storyboard[] Array_Storyboard = new Storyboard[1];

        
        public UC_Panel_P120_GAMING_Front()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// Indexed by In_StyleIndex, so valid indexes are 0 to 9; others throw
        /// IndexOutOfRangeException. Indexes 1 and 9 both resolve to "Animations_Rainbow".
        /// </summary>
        string[] ItemStylesName = new string[] { "Animation_Off", "Animations_Rainbow", "Animations_Magic", "Animations_Lightning", "Animations_FadeIn", "Animation_NoAnimation", "Animation_Breathing", "Animation_Flashing", "Animation_Doubleflashing", "Animations_Rainbow" };

       
        Style StyleResource; 
        int SleepTime = 10; 


        /// <summary>
        /// In_ColorValue must hold at least three bytes, read as red, green and blue.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue, bool bRainbowMode=false)
        {
            // Only an all-area call or a RearLogo call gets past here; anything else leaves the
            // preview as it is.
            if (In_AllArea == false && In_Area != (int)EnumLEDArea.RearLogo)
            {
                return;
            }

            for (int x = 0; x < Array_Storyboard.Length; x++)
            {
                if (Array_Storyboard[x] != null)
                {
                    Array_Storyboard[x].Stop();
                }
            }
           
            // Pure black turns into full transparency rather than a black fill. For example
            // {0,0,0} gives alpha 0, while {0,0,1} gives alpha 255.
            byte gamma = 0xFF;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                gamma = 0x00;
            }

            Animation.Visibility = Visibility.Hidden;
            // IndexOf equal to 0 means the name starts with "Animations". "Animation_Off" does not
            // match, because its prefix is "Animation_" without the s.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                // The static shapes are tagged "Stop" and keep that tag while the storyboard runs.
                pelravel.Tag = "Stop";
                Front1.Tag = "Stop";
                Front2.Tag = "Stop";

                Thread.Sleep(SleepTime);
                switch (ItemStylesName[In_StyleIndex])
                {
                    case "Animations_FadeIn":
                        // FadeIn takes its two colors from the first two entries of
                        // MainData.main_window.Array_MultiColorValue, not from In_ColorValue. The
                        // alpha still comes from In_ColorValue.
                        Color1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(gamma, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                        Color2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(gamma, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                        break;
                }

                Animation.Visibility = Visibility.Visible;
                // With bRainbowMode set, these two names look up a resource with "_rainbow"
                // appended; every other name uses its plain key.
                if (bRainbowMode && (ItemStylesName[In_StyleIndex].Equals("Animations_Flowing") || ItemStylesName[In_StyleIndex].Equals("Animations_Whirling")))
                    Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]+"_rainbow") as Storyboard;
                else
                    Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
              
                // A missing storyboard leaves the Animation element visible but not animated.
                if (Array_Storyboard[0] != null)
                {
                    Array_Storyboard[0].Begin();
                }
            }
            else
            {
                // For a non-"Animations" name the same key is looked up as a Style, not a
                // Storyboard.
                StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
                if (In_AllArea == true || In_Area == (int)EnumLEDArea.RearLogo)
                {
                    pelravel.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(gamma, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Front1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(gamma, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Front2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(gamma, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                  

                    // If no Style is found, the shapes keep the new fill and their previous style
                    // and Tag.
                    if (StyleResource != null)
                    {
                        pelravel.Tag = "Stop";
                        Front1.Tag = "Stop";
                        Front2.Tag = "Stop";

                        Thread.Sleep(SleepTime);
                        pelravel.Style = StyleResource;
                        Front1.Style = StyleResource;
                        Front2.Style = StyleResource;
                        pelravel.Tag = "Start";
                        Front1.Tag = "Start";
                        Front2.Tag = "Start";
                    }
                }
            }  
        }
    }
}
