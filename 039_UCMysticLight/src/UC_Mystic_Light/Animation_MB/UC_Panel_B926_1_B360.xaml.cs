/*
 * Two WPF user controls that preview a lighting effect from a style index and an RGB color. Each
 * one colors its shapes and then applies either a named Style or a Storyboard that it looks up by
 * name in resources. The first control gives one Style to three Paths. The second stops its last
 * Storyboard, then plays a Storyboard for names that start with "Animations" and gives a Style to
 * one Path for all other names. Callers must pass an index inside the control's name list and a
 * color array with at least three bytes.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Shapes;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_B926_1_B360.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_B926_1_B360 : UserControl
    {
        /// <summary>
        /// How many milliseconds the calling thread blocks after the Paths are tagged "Stop" and
        /// before their fill and style change.
        /// </summary>
        private int SleepTime = 10;

        //宣告動畫風格清單名稱
        private String[] ItemStylesName =
        {
            "Animation_Off",               // Off 
            "Animation_NoAnimation",        // Static 
            "Animation_Breathing"       ,     
            "Animation_Rainbow"         ,
            "Animation_MusicColor"      ,
            "Animation_Flashing"        ,
            "Animation_Random"          ,
        };
        public UC_Panel_B926_1_B360()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// In_StyleIndex must be from 0 to 6, or the array lookup throws. In_ColorValue is read at
        /// indexes 0, 1 and 2 as red, green and blue.
        /// </summary>
        public void SetStyleEffect(Boolean In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // TryFindResource returns null when no resource has that name, and the "as" cast gives
            // null when the resource is not a Style.
            StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
            Byte tmpAlpha = 255;
            // Pure black hides the shapes instead of drawing them black. For example, {0,0,0}
            // gives alpha 0, while {0,0,1} keeps alpha 255.
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                tmpAlpha = 0;
            }

            // The Tag stays "Stop" unless a Style is found further down.
            Path1.Tag = "Stop";
            Path2.Tag = "Stop";
            Path3.Tag = "Stop";
            Thread.Sleep(SleepTime);

            if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
            {
                StyleResource = TryFindResource("Animation_NoAnimation") as Style;

                Path1.Fill = new SolidColorBrush(Color.FromArgb(tmpAlpha, 255, 0, 0));
                Path2.Fill = new SolidColorBrush(Color.FromArgb(tmpAlpha, 255, 0, 0));
                Path3.Fill = new SolidColorBrush(Color.FromArgb(tmpAlpha, 255, 0, 0));
            }
            else
            {
                Path1.Fill = new SolidColorBrush(Color.FromArgb(tmpAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                Path2.Fill = new SolidColorBrush(Color.FromArgb(tmpAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                Path3.Fill = new SolidColorBrush(Color.FromArgb(tmpAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
            }

            // When no Style is found, the Paths keep their previous Style with only the new fill.
            if (StyleResource != null)
            {
                Path1.Style = StyleResource;
                Path2.Style = StyleResource;
                Path3.Style = StyleResource;

                Path1.Tag = "Start";
                Path2.Tag = "Start";
                Path3.Tag = "Start";
            }
        }
        // 主題資源
        private Style StyleResource;
    }

    /// <summary>
    /// UC_Panel_B926_1_Back.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_B926_1_Back : UserControl
    {
        /// <summary>
        /// Milliseconds to block before a Storyboard starts, or before a new Style is applied to
        /// Path.
        /// </summary>
        private int SleepTime = 10;

        //宣告動畫風格清單名稱
        private String[] ItemStylesName =
        {
            "Animation_Off"                       ,     
            "Animations_JCORSAIR_RainbowWave",
            "Animations_Rainbow"              ,     
            "Animations_JCORSAIR_RainbowWave",     
            "Animations_JCORSAIR_Clock"       ,     
            "Animations_Random"               ,     
            "Animation_NoAnimation"           ,     
            "Animation_Breathing"             ,     
            "Animations_Lightning"            ,     
            "Animations_JCORSAIR_Visor"       ,     
            "Animation_Flashing"              ,     
            "Animations_RainbowFlashing"      ,     
            "Animations_Marquee"              ,     
            "Animations_Meteor"               ,     
            "Animation_Music"                         
        };
        public UC_Panel_B926_1_Back()
        {
            this.InitializeComponent();
        }
        // 主題資源
        private Style StyleResource;
        // 動畫區
        Storyboard[]            Array_Storyboard     =new Storyboard[1];

        public void SetStyleEffect(Boolean In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // The running Storyboard is stopped first, so no Storyboard keeps playing when the new
            // effect is a Style.
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null)
                {
                    Array_Storyboard[i].Stop();
                }
            }
            
            // Alpha 204 of 255 draws this panel at about 80% opacity. Pure black input still drops
            // alpha to 0.
            Byte tmpAlpha = 204;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                tmpAlpha = 0;
            }
            // The Animation element is shown again only in the Storyboard branch.
            Animation.Visibility = Visibility.Hidden;
            // An index of 0 means the name starts with "Animations". Names such as "Animation_Off"
            // do not have the "s", so they take the Style branch.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                Thread.Sleep(SleepTime);

                // Only these four names recolor shapes. Lightning and Random always use red, and
                // take only the alpha from the input color. Other Storyboard names leave the fills
                // as they were.
                switch (ItemStylesName[In_StyleIndex])
                {
                    case "Animations_Marquee":
                        Marquee.Fill  = new SolidColorBrush(Color.FromArgb(tmpAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Marquee1.Fill = new SolidColorBrush(Color.FromArgb(tmpAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Meteor":
                        WaterDrop.Fill  = new SolidColorBrush(Color.FromArgb(tmpAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        WaterDrop1.Fill = new SolidColorBrush(Color.FromArgb(tmpAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Lightning":
                        Lightning.Fill = new SolidColorBrush(Color.FromArgb(tmpAlpha, 255, 0, 0));
                        Lightning1.Fill = new SolidColorBrush(Color.FromArgb(tmpAlpha, 255, 0, 0));
                        break;
                    case "Animations_Random":
                        Marquee.Fill    = new SolidColorBrush(Color.FromArgb(tmpAlpha, 255, 0, 0));
                        Marquee1.Fill   = new SolidColorBrush(Color.FromArgb(tmpAlpha, 255, 0, 0));
                        WaterDrop.Fill  = new SolidColorBrush(Color.FromArgb(tmpAlpha, 255, 0, 0));
                        WaterDrop1.Fill = new SolidColorBrush(Color.FromArgb(tmpAlpha, 255, 0, 0));
                        Lightning.Fill  = new SolidColorBrush(Color.FromArgb(tmpAlpha, 255, 0, 0));
                        Lightning1.Fill = new SolidColorBrush(Color.FromArgb(tmpAlpha, 255, 0, 0));
                        Flashing_Breathing.Fill = new SolidColorBrush(Color.FromArgb(tmpAlpha, 255, 0, 0));
                        break;
                }

                Animation.Visibility = Visibility.Visible;
                // If no Storyboard has this name, the slot becomes null and nothing starts, but
                // Animation stays visible.
                Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                if (Array_Storyboard[0] != null)
                {
                    Array_Storyboard[0].Begin();
                }
            }
            else
            {
                StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
                // These two effects take their RGB from entry 3 of the main window's
                // Array_B926MultiColorValue, not from In_ColorValue. The alpha still comes from
                // In_ColorValue, so black input makes them transparent whatever entry 3 holds.
                if (ItemStylesName[In_StyleIndex] == "Animation_NoAnimation" || ItemStylesName[In_StyleIndex] == "Animation_Breathing")
                {
                    Path.Fill = new SolidColorBrush(Color.FromArgb(tmpAlpha, MainData.main_window.Array_B926MultiColorValue[3][0], MainData.main_window.Array_B926MultiColorValue[3][1], MainData.main_window.Array_B926MultiColorValue[3][2]));
                }
                else
                {
                    Path.Fill = new SolidColorBrush(Color.FromArgb(tmpAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                }
                // Path goes from "Stop" to a pause to the new Style to "Start", and only when the
                // Style was found. Otherwise Path keeps its old Style and only its fill changes.
                if (StyleResource != null)
                {
                    Path.Tag = "Stop";
                    Thread.Sleep(SleepTime);
                    Path.Style = StyleResource;
                    Path.Tag = "Start";
                }
            }
        }
    }
}
