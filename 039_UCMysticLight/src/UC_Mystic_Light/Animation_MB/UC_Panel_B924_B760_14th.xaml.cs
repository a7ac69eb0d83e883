/*
 * Shows a preview panel whose shapes light up to match a chosen lighting style and colour. The
 * constructor loads a background picture from disk, and SetStyleEffect is then called each time
 * the style or colour changes. Each call stops any running storyboard and works out two alpha
 * values from the colour. Names beginning with "Animations" recolour a shared overlay and play the
 * storyboard resource of that name. All other names recolour nine paths and put the Style resource
 * of the same name on each of them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using System.Threading;
using System.Windows;
using System.Windows.Shapes;

namespace UC_Mystic_Light.Animation_MB
{
    public partial class UC_Panel_B924_B760_14th : UserControl
    {
        private Boolean Animations = false;

        // StyleResource
        private Style StyleResource;

        // Array_Storyboard
        private Storyboard[] Array_Storyboard = new Storyboard[3];

        // Rectangle
        private List<Rectangle> listRest = new List<Rectangle>();

        // ItemStylesName
        private int SleepTime = 10;
        /// <summary>
        /// In_StyleIndex indexes this array, so valid indexes are 0 to 14, and each name is also
        /// the resource key looked up. The ten names starting with "Animations" take the storyboard
        /// path. The five starting with "Animation_" (singular) don't match that prefix and take
        /// the Style path.
        /// </summary>
        private string[] ItemStylesName = new string[]{"Animation_Off", "Animations_Default", "Animations_Rainbow", "Animations_JCORSAIR_RainbowWave", "Animations_JCORSAIR_Clock",
                                                       "Animations_Random", "Animation_NoAnimation", "Animation_Breathing", "Animations_Lightning", "Animations_JCORSAIR_Visor",
                                                       "Animation_Flashing", "Animations_RainbowFlashing", "Animations_Marquee", "Animations_Meteor", "Animation_Music"};

        public UC_Panel_B924_B760_14th()
        {
            // The XAML has to be loaded first so that bg and the other named elements exist before
            // the image is set.
            InitializeComponent();

            try
            {
                // Any failure while loading, such as a missing file, is swallowed, and bg keeps
                // whatever source the XAML gave it.
                BitmapImage bimg = new BitmapImage();
                bimg.BeginInit();
                // OnLoad reads the whole file during EndInit, so the image doesn't keep the file
                // open after the constructor returns.
                bimg.CacheOption = BitmapCacheOption.OnLoad;
                // The folder sits under the 32-bit Program Files directory; Path.Combine only adds
                // the file name to a folder string built by concatenation.
                bimg.UriSource = new Uri(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_SPB", "B924_B760 14th.png"));
                bimg.EndInit();
                bg.Source = bimg;
            }
            catch { }
        }

        /// <summary>
        /// In_ColorValue must hold at least three bytes, read as red, green and blue. In_AllArea
        /// only matters for the NoAnimation and Breathing styles. In_Area is not read. An
        /// In_StyleIndex outside 0–14 throws before any shape changes, after the stop loop and the
        /// hiding of the overlay.
        /// </summary>
        public void SetStyleEffect(Boolean In_AllArea, Int32 In_Area, Int32 In_StyleIndex, Byte[] In_ColorValue)
        {
            // Animation Resources Stop
            for (int int_i = 0; int_i < Array_Storyboard.Length; int_i++)
            {
                // Stopping first means a storyboard from an earlier call can't keep running over
                // the shapes recoloured below.
                if (Array_Storyboard[int_i] != null)
                {
                    Array_Storyboard[int_i].Stop();
                }
            }

            // Alpha bytes for Color.FromArgb: B1 (0x99 = 153) is used on one shape per group and
            // B2 (0xCC = 204) on the rest, so that shape comes out a little more see-through than
            // its neighbours.
            Byte B1 = 0x99;
            Byte B2 = 0xCC;

            // An all-black colour sets both alphas to 0, so every brush built below is fully
            // transparent. For example, {0,0,0} gives a clear panel rather than black shapes. This
            // also holds for the per-zone colours used when In_AllArea is false, because the
            // alphas come from In_ColorValue.
            if (In_ColorValue[0] == 0x00 && In_ColorValue[1] == 0x00 && In_ColorValue[2] == 0x00)
            {
                B1 = 0x00;
                B2 = 0x00;
            }

            // The overlay stays hidden for every style without the "Animations" prefix and is
            // shown again only on the storyboard path.
            this.Animation.Visibility = Visibility.Hidden;

            // Animations
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                // Animations Speed Change
                Thread.Sleep(SleepTime);

                // Animations Color Change
                switch (ItemStylesName[In_StyleIndex])
                {
                    // Marquee and Meteor use the caller's colour: the first shape gets alpha B1
                    // and the others get B2.
                    case "Animations_Marquee":
                        V_Marquee.Fill              = new SolidColorBrush(Color.FromArgb((Byte)(B1), In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        V_Marquee1.Fill             = new SolidColorBrush(Color.FromArgb((Byte)(B2), In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        V_Marquee2.Fill             = new SolidColorBrush(Color.FromArgb((Byte)(B2), In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        V_Marquee3.Fill             = new SolidColorBrush(Color.FromArgb((Byte)(B2), In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Marquee_c1.Fill             = new SolidColorBrush(Color.FromArgb((Byte)(B2), In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Marquee_c2.Fill             = new SolidColorBrush(Color.FromArgb((Byte)(B2), In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Marquee_c3.Fill             = new SolidColorBrush(Color.FromArgb((Byte)(B2), In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Marquee_c4.Fill             = new SolidColorBrush(Color.FromArgb((Byte)(B2), In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Marquee_c5.Fill             = new SolidColorBrush(Color.FromArgb((Byte)(B2), In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Marquee_blur.Fill           = new SolidColorBrush(Color.FromArgb((Byte)(B2), In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Meteor":
                        V_WaterDrop.Fill            = new SolidColorBrush(Color.FromArgb((Byte)(B1), In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        V_WaterDrop1.Fill           = new SolidColorBrush(Color.FromArgb((Byte)(B2), In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        V_WaterDrop2.Fill           = new SolidColorBrush(Color.FromArgb((Byte)(B2), In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        V_WaterDrop3.Fill           = new SolidColorBrush(Color.FromArgb((Byte)(B2), In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        F_WaterDrop_c1.Fill         = new SolidColorBrush(Color.FromArgb((Byte)(B2), In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        F_WaterDrop_c2.Fill         = new SolidColorBrush(Color.FromArgb((Byte)(B2), In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        F_WaterDrop_c3.Fill         = new SolidColorBrush(Color.FromArgb((Byte)(B2), In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        F_WaterDrop_c4.Fill         = new SolidColorBrush(Color.FromArgb((Byte)(B2), In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        F_WaterDrop_c5.Fill         = new SolidColorBrush(Color.FromArgb((Byte)(B2), In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    // Lightning ignores In_ColorValue for its hue and always fills with pure red;
                    // only the alpha follows the input, so black input still makes it invisible.
                    case "Animations_Lightning":
                        V_Lightning.Fill            = new SolidColorBrush(Color.FromArgb((Byte)(B1), 0xFF, 0x00, 0x00));
                        V_Lightning1.Fill           = new SolidColorBrush(Color.FromArgb((Byte)(B2), 0xFF, 0x00, 0x00));
                        V_Lightning2.Fill           = new SolidColorBrush(Color.FromArgb((Byte)(B2), 0xFF, 0x00, 0x00));
                        V_Lightning3.Fill           = new SolidColorBrush(Color.FromArgb((Byte)(B2), 0xFF, 0x00, 0x00));
                        Lightning0.Fill             = new SolidColorBrush(Color.FromArgb((Byte)(B2), 0xFF, 0x00, 0x00));
                        Lightning1.Fill             = new SolidColorBrush(Color.FromArgb((Byte)(B2), 0xFF, 0x00, 0x00));
                        break;
                    // Random recolours the shapes of four effects at once. Marquee0 and Marquee1
                    // take the caller's colour and all the other shapes take fixed red. Styles
                    // without a case here, such as Default or Rainbow, keep whatever fills the
                    // shapes already had.
                    case "Animations_Random":
                        // Marquee
                        V_Marquee.Fill              = new SolidColorBrush(Color.FromArgb((Byte)(B1), 0xFF, 0x00, 0x00));
                        V_Marquee1.Fill             = new SolidColorBrush(Color.FromArgb((Byte)(B2), 0xFF, 0x00, 0x00));
                        V_Marquee2.Fill             = new SolidColorBrush(Color.FromArgb((Byte)(B2), 0xFF, 0x00, 0x00));
                        V_Marquee3.Fill             = new SolidColorBrush(Color.FromArgb((Byte)(B2), 0xFF, 0x00, 0x00));
                        Marquee0.Fill               = new SolidColorBrush(Color.FromArgb((Byte)(B2), In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Marquee1.Fill               = new SolidColorBrush(Color.FromArgb((Byte)(B2), In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                        // Meteor
                        V_WaterDrop.Fill            = new SolidColorBrush(Color.FromArgb((Byte)(B1), 0xFF, 0x00, 0x00));
                        V_WaterDrop1.Fill           = new SolidColorBrush(Color.FromArgb((Byte)(B2), 0xFF, 0x00, 0x00));
                        V_WaterDrop2.Fill           = new SolidColorBrush(Color.FromArgb((Byte)(B2), 0xFF, 0x00, 0x00));
                        V_WaterDrop3.Fill           = new SolidColorBrush(Color.FromArgb((Byte)(B2), 0xFF, 0x00, 0x00));
                        F_WaterDrop_c1.Fill         = new SolidColorBrush(Color.FromArgb((Byte)(B2), 0xFF, 0x00, 0x00));
                        F_WaterDrop_c2.Fill         = new SolidColorBrush(Color.FromArgb((Byte)(B2), 0xFF, 0x00, 0x00));
                        F_WaterDrop_c3.Fill         = new SolidColorBrush(Color.FromArgb((Byte)(B2), 0xFF, 0x00, 0x00));
                        F_WaterDrop_c4.Fill         = new SolidColorBrush(Color.FromArgb((Byte)(B2), 0xFF, 0x00, 0x00));
                        F_WaterDrop_c5.Fill         = new SolidColorBrush(Color.FromArgb((Byte)(B2), 0xFF, 0x00, 0x00));

                        // Lightning
                        V_Lightning.Fill            = new SolidColorBrush(Color.FromArgb((Byte)(B1), 0xFF, 0x00, 0x00));
                        V_Lightning1.Fill           = new SolidColorBrush(Color.FromArgb((Byte)(B2), 0xFF, 0x00, 0x00));
                        V_Lightning2.Fill           = new SolidColorBrush(Color.FromArgb((Byte)(B2), 0xFF, 0x00, 0x00));
                        V_Lightning3.Fill           = new SolidColorBrush(Color.FromArgb((Byte)(B2), 0xFF, 0x00, 0x00));
                        Lightning0.Fill             = new SolidColorBrush(Color.FromArgb((Byte)(B2), 0xFF, 0x00, 0x00));
                        Lightning1.Fill             = new SolidColorBrush(Color.FromArgb((Byte)(B2), 0xFF, 0x00, 0x00));

                        // Flashing_Breathing
                        V_Flashing_Breathing.Fill   = new SolidColorBrush(Color.FromArgb((Byte)(B1), 0xFF, 0x00, 0x00));
                        V_Flashing_Breathing1.Fill  = new SolidColorBrush(Color.FromArgb((Byte)(B2), 0xFF, 0x00, 0x00));
                        V_Flashing_Breathing2.Fill  = new SolidColorBrush(Color.FromArgb((Byte)(B2), 0xFF, 0x00, 0x00));
                        V_Flashing_Breathing3.Fill  = new SolidColorBrush(Color.FromArgb((Byte)(B2), 0xFF, 0x00, 0x00));
                        F_Flashing_Breathing_c1.Fill= new SolidColorBrush(Color.FromArgb((Byte)(B2), 0xFF, 0x00, 0x00));
                        F_Flashing_Breathing_c2.Fill= new SolidColorBrush(Color.FromArgb((Byte)(B2), 0xFF, 0x00, 0x00));
                        F_Flashing_Breathing_c3.Fill= new SolidColorBrush(Color.FromArgb((Byte)(B2), 0xFF, 0x00, 0x00));
                        F_Flashing_Breathing_c4.Fill= new SolidColorBrush(Color.FromArgb((Byte)(B2), 0xFF, 0x00, 0x00));
                        F_Flashing_Breathing_c5.Fill= new SolidColorBrush(Color.FromArgb((Byte)(B2), 0xFF, 0x00, 0x00));
                        break;
                }

                // The overlay is shown before the lookup, so if no storyboard exists under this
                // name it stays visible with nothing animating it.
                this.Animation.Visibility = Visibility.Visible;

                // Animations
                Array_Storyboard[0] = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                // TryFindResource gives null when the key is missing, and "as" gives null when the
                // resource isn't a Storyboard; either way nothing is started and the method ends.
                if (Array_Storyboard[0] != null)
                {
                    Array_Storyboard[0].Begin();
                    return;
                }
            }
            else
            {
                // The Style is looked up before any colours are set, but it is applied only after
                // the fills below, so the new colours are in place when the style takes effect.
                StyleResource = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Style;

                // Manually set
                if (ItemStylesName[In_StyleIndex] == "Animation_NoAnimation" || ItemStylesName[In_StyleIndex] == "Animation_Breathing")
                {
                    // With In_AllArea true, all nine paths share the caller's colour, and A_Path3
                    // alone gets the lighter alpha B1.
                    if (In_AllArea)
                    {
                        A_Path_fan1.Fill = new SolidColorBrush(Color.FromArgb(B2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        A_Path_fan2.Fill = new SolidColorBrush(Color.FromArgb(B2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        A_Path_fan3.Fill = new SolidColorBrush(Color.FromArgb(B2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        A_Path_fan4.Fill = new SolidColorBrush(Color.FromArgb(B2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        A_Path_fan5.Fill = new SolidColorBrush(Color.FromArgb(B2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        A_Path1.Fill = new SolidColorBrush(Color.FromArgb(B2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        A_Path2.Fill = new SolidColorBrush(Color.FromArgb(B2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        A_Path3.Fill = new SolidColorBrush(Color.FromArgb(B1, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        A_Path4.Fill = new SolidColorBrush(Color.FromArgb(B2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    }
                    else
                    {
                        // Per-zone colours come from a shared array on the main window, which must
                        // have at least four rows of three bytes. Row 0 colours A_Path1, row 1
                        // colours A_Path2 and A_Path3, row 2 colours A_Path4, and row 3 colours
                        // all five fan paths. The alphas still come from In_ColorValue.
                        A_Path1.Fill = new SolidColorBrush(Color.FromArgb(B2, MainData.main_window.Array_B926MultiColorValue[0][0], MainData.main_window.Array_B926MultiColorValue[0][1], MainData.main_window.Array_B926MultiColorValue[0][2]));
                        A_Path2.Fill = new SolidColorBrush(Color.FromArgb(B2, MainData.main_window.Array_B926MultiColorValue[1][0], MainData.main_window.Array_B926MultiColorValue[1][1], MainData.main_window.Array_B926MultiColorValue[1][2]));
                        A_Path3.Fill = new SolidColorBrush(Color.FromArgb(B1, MainData.main_window.Array_B926MultiColorValue[1][0], MainData.main_window.Array_B926MultiColorValue[1][1], MainData.main_window.Array_B926MultiColorValue[1][2]));
                        A_Path4.Fill = new SolidColorBrush(Color.FromArgb(B2, MainData.main_window.Array_B926MultiColorValue[2][0], MainData.main_window.Array_B926MultiColorValue[2][1], MainData.main_window.Array_B926MultiColorValue[2][2]));
                        A_Path_fan1.Fill = new SolidColorBrush(Color.FromArgb(B2, MainData.main_window.Array_B926MultiColorValue[3][0], MainData.main_window.Array_B926MultiColorValue[3][1], MainData.main_window.Array_B926MultiColorValue[3][2]));
                        A_Path_fan2.Fill = new SolidColorBrush(Color.FromArgb(B2, MainData.main_window.Array_B926MultiColorValue[3][0], MainData.main_window.Array_B926MultiColorValue[3][1], MainData.main_window.Array_B926MultiColorValue[3][2]));
                        A_Path_fan3.Fill = new SolidColorBrush(Color.FromArgb(B2, MainData.main_window.Array_B926MultiColorValue[3][0], MainData.main_window.Array_B926MultiColorValue[3][1], MainData.main_window.Array_B926MultiColorValue[3][2]));
                        A_Path_fan4.Fill = new SolidColorBrush(Color.FromArgb(B2, MainData.main_window.Array_B926MultiColorValue[3][0], MainData.main_window.Array_B926MultiColorValue[3][1], MainData.main_window.Array_B926MultiColorValue[3][2]));
                        A_Path_fan5.Fill = new SolidColorBrush(Color.FromArgb(B2, MainData.main_window.Array_B926MultiColorValue[3][0], MainData.main_window.Array_B926MultiColorValue[3][1], MainData.main_window.Array_B926MultiColorValue[3][2]));
                    }
                }
                else
                {
                    // Off, Flashing and Music ignore In_AllArea and the per-zone array and paint
                    // every path in the caller's single colour.
                    A_Path_fan1.Fill = new SolidColorBrush(Color.FromArgb(B2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    A_Path_fan2.Fill = new SolidColorBrush(Color.FromArgb(B2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    A_Path_fan3.Fill = new SolidColorBrush(Color.FromArgb(B2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    A_Path_fan4.Fill = new SolidColorBrush(Color.FromArgb(B2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    A_Path_fan5.Fill = new SolidColorBrush(Color.FromArgb(B2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    A_Path1.Fill = new SolidColorBrush(Color.FromArgb(B2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    A_Path2.Fill = new SolidColorBrush(Color.FromArgb(B2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    A_Path3.Fill = new SolidColorBrush(Color.FromArgb(B1, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    A_Path4.Fill = new SolidColorBrush(Color.FromArgb(B2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                }

                // If no Style was found, the paths keep the fills set above but also keep whatever
                // Style an earlier call gave them.
                if (StyleResource != null)
                {
                    // The Tag on each path is set to "Stop" before the style swap and to "Start"
                    // after it, so on every call each Tag changes from Stop to Start with the new
                    // style already set.
                    A_Path_fan1.Tag = "Stop";
                    A_Path_fan2.Tag = "Stop";
                    A_Path_fan3.Tag = "Stop";
                    A_Path_fan4.Tag = "Stop";
                    A_Path_fan5.Tag = "Stop";
                    A_Path1.Tag = "Stop";
                    A_Path2.Tag = "Stop";
                    A_Path3.Tag = "Stop";
                    A_Path4.Tag = "Stop";

                    // Blocks the calling thread for SleepTime milliseconds between the "Stop" tags
                    // and the style swap.
                    Thread.Sleep(SleepTime);

                    // The same Style object is set on all nine paths, so they share one style
                    // definition.
                    A_Path_fan1.Style = StyleResource;
                    A_Path_fan2.Style = StyleResource;
                    A_Path_fan3.Style = StyleResource;
                    A_Path_fan4.Style = StyleResource;
                    A_Path_fan5.Style = StyleResource;
                    A_Path1.Style = StyleResource;
                    A_Path2.Style = StyleResource;
                    A_Path3.Style = StyleResource;
                    A_Path4.Style = StyleResource;

                    // Set last, after every path has the new Style, so a Tag of "Start" appears
                    // only once the style swap is complete.
                    A_Path_fan1.Tag = "Start";
                    A_Path_fan2.Tag = "Start";
                    A_Path_fan3.Tag = "Start";
                    A_Path_fan4.Tag = "Start";
                    A_Path_fan5.Tag = "Start";
                    A_Path1.Tag = "Start";
                    A_Path2.Tag = "Start";
                    A_Path3.Tag = "Start";
                    A_Path4.Tag = "Start";
                }
            }
        }
    }
}
