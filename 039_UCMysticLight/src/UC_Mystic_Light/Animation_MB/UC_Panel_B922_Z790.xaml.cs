/*
 * Renders a lighting preview panel: SetStyleEffect maps a style index to a named XAML resource and
 * either plays a Storyboard on the Animation element or applies a Style to the zone shapes Zone1
 * to Zone3. Names beginning with "Animations" take the storyboard path. That path first stops
 * every stored storyboard and tints three extra zones for some color-driven effects. All other
 * names take the style path, which colors Zone1 to Zone3 from the given color or from the main
 * window's per-zone colors. Brightness is folded into the alpha channel, and short sleeps separate
 * stopping, swapping and starting.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_B922_Z790.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UC_Panel_B922_Z790 : UserControl
    {
        /// <summary>
        /// Style found by the last style-path call; it is reassigned on each such call and is null
        /// when no Style exists under that key.
        /// </summary>
        private System.Windows.Style StyleResource;
        /// <summary>
        /// Storyboards to stop before a new animation starts; SetStyleEffect only ever writes slot
        /// 0, and null slots are skipped when stopping.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[3];

        /// <summary>
        /// Pause in milliseconds passed to Thread.Sleep between stopping old effects and starting
        /// new ones; it blocks the calling thread.
        /// </summary>
        private int SleepTime = 10;

        #region ItemStylesName
        /// <summary>
        /// Resource keys indexed by the style index passed to SetStyleEffect, so this order must
        /// match the caller's numbering, and an index outside 0 to 20 throws. The "Animations"
        /// prefix of each key, not the comment beside it, decides which branch handles it.
        /// </summary>
        private string[] ItemStylesName = new string[] {
            "Animation_Off"                 //Off
            ,"Animations_Default"           //Default
            ,"Animation_NoAnimation"        //Static
            ,"Animation_Breathing"          //Breathing
            ,"Animation_Flashing"           //Flashing
            ,"Animation_Doubleflashing"     //DoubleFlashing
            ,"Animations_JCORSAIR_Visor"    //Visor
            ,"Animations_Stack"             //Stack
            ,"Animations_JCORSAIR_Marquee"  //Marquee
            ,"Animation_CPUTemp"            //CPU Temp
            ,"Animations_Meteor"            //Meteor
            ,"Animations_Lightning"         //Lightning
            ,"Animations_Rainbow"           //Rainbow
            ,"Animations_ColorRing"         //ColorRing
            ,"Animations_JCORSAIR_ColorShift"//ColorShift
            ,"Animation_Random"              //Random            
            ,"Animations_Pop"                //POP
            ,"Animations_Rap"                //RAP
            ,"Animation_Music"              //Music
            ,"Animation_MusicPOP"           //Music POP
            , "Animations_Movie"            //Movie
        };
        #endregion

        public UC_Panel_B922_Z790()
        {
            this.InitializeComponent();
        }


        /// <summary>
        /// In_ColorValue must hold at least three bytes, read as red, green and blue. Positive
        /// In_Area values return at once. Negative values still run the whole animation path, but
        /// in the style path they only look up the Style and change no zone.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            if (In_Area > 0) return;

            // Pure black counts as off: for (0,0,0) the alpha is 0 and the zones become
            // transparent, while any other color, such as (255,0,0), gives alpha 255 and an opaque
            // fill.
            byte bBrightness = 255;
            if (In_ColorValue[0]==0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                bBrightness = 0;
            }

            // The storyboard host is hidden on every call and shown again only in the animation
            // path, so style-path effects leave it hidden.
            Animation.Visibility = Visibility.Hidden;


            //Graphics
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                // Only keys starting with "Animations" reach here; keys starting with "Animation_"
                // differ at the tenth character and go to the style branch instead.
                Thread.Sleep(SleepTime);

                //색상 설정을 사용하지 않는 에니메이션은 반드시 필요함
                if (ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow") || ItemStylesName[In_StyleIndex].Equals("Animations_Lightning") ||
                    ItemStylesName[In_StyleIndex].Equals("Animations_Default") || ItemStylesName[In_StyleIndex].Equals("Animations_ColorRing") || ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorShift") ||
                    ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Visor") || ItemStylesName[In_StyleIndex].Equals("Animations_Pop") || ItemStylesName[In_StyleIndex].Equals("Animations_Rap")) { }
                else
                {
                    // The effects listed in the condition above keep their own colors, so no fill
                    // is changed for them; for each case below, the chosen color is written to
                    // three zones of that effect's graphics.
                    switch (ItemStylesName[In_StyleIndex])
                    {
                        case "Animations_Meteor":
                            Zone7.Fill = new SolidColorBrush(Color.FromArgb(bBrightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Zone8.Fill = new SolidColorBrush(Color.FromArgb(bBrightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Zone9.Fill = new SolidColorBrush(Color.FromArgb(bBrightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;

                        case "Animations_JCORSAIR_Marquee":
                            Zone19.Fill = new SolidColorBrush(Color.FromArgb(bBrightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Zone20.Fill = new SolidColorBrush(Color.FromArgb(bBrightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Zone21.Fill = new SolidColorBrush(Color.FromArgb(bBrightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;

                        case "Animations_Stack":
                            Zone22.Fill = new SolidColorBrush(Color.FromArgb(bBrightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Zone23.Fill = new SolidColorBrush(Color.FromArgb(bBrightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Zone24.Fill = new SolidColorBrush(Color.FromArgb(bBrightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;

                        case "Animation_Random":
                            Zone25.Fill = new SolidColorBrush(Color.FromArgb(bBrightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Zone26.Fill = new SolidColorBrush(Color.FromArgb(bBrightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Zone27.Fill = new SolidColorBrush(Color.FromArgb(bBrightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;


                        case "Animations_Movie":
                            Zone40.Fill = new SolidColorBrush(Color.FromArgb(bBrightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Zone41.Fill = new SolidColorBrush(Color.FromArgb(bBrightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Zone42.Fill = new SolidColorBrush(Color.FromArgb(bBrightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                    }
                }
            

                // Each stored storyboard is stopped before the new one begins, so the previous
                // animation does not keep running beside it.
                for (int i = 0; i < Array_Storyboard.Length; i++)
                {
                    if (Array_Storyboard[i] != null)
                    {
                        Array_Storyboard[i].Stop();
                    }
                }

                Thread.Sleep(SleepTime);

                this.Animation.Visibility = Visibility.Visible;
                // The storyboard is looked up by the same key and kept in slot 0 for the next call
                // to stop. If none is found, the slot becomes null and nothing plays, though the
                // host stays visible.
                Array_Storyboard[0] = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                if (Array_Storyboard[0] != null)
                {
                    Array_Storyboard[0].Begin();
                }
            }

            //Styles
            else
            {
                //리소스에서 해당 스타일을 검색하여 메토리와 스타일을 구해 놓음
                StyleResource = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Style;

                // Because of the early return, this only holds for In_Area equal to 0, which is
                // also the storyboard slot stopped next.
                if (In_Area > -1)
                {
                    if (Array_Storyboard[In_Area] != null)
                    {
                        Array_Storyboard[In_Area].Stop();
                    }

                    switch (ItemStylesName[In_StyleIndex])
                    {
                        case "Animation_NoAnimation":
                        case "Animation_Breathing":
                        case "Animation_Flashing":
                        case "Animation_Doubleflashing":

                            // For the static and blinking styles, the main window's flag chooses
                            // between one color for all zones and a separate color per zone.
                            if (MainData.main_window.bColorsAll == true)
                            {
                                Zone1.Fill = new SolidColorBrush(Color.FromArgb(bBrightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Zone2.Fill = new SolidColorBrush(Color.FromArgb(bBrightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Zone3.Fill = new SolidColorBrush(Color.FromArgb(bBrightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            }
                            else
                            {
                                // Per-zone mode takes rows 0 to 2 of Array_MultiColorValue for
                                // Zone1 to Zone3. The alpha still comes from In_ColorValue, so a
                                // black input color makes all three zones transparent even when
                                // the stored colors are not black.
                                Zone1.Fill = new SolidColorBrush(Color.FromArgb(bBrightness, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                                Zone2.Fill = new SolidColorBrush(Color.FromArgb(bBrightness, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                                Zone3.Fill = new SolidColorBrush(Color.FromArgb(bBrightness, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));
                            }
                            break;

                        //색상을 사용하는 스타일
                        default:
                            // Every other style, including Off and the music styles, paints all
                            // three zones with the input color.
                            Zone1.Fill = new SolidColorBrush(Color.FromArgb(bBrightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Zone2.Fill = new SolidColorBrush(Color.FromArgb(bBrightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Zone3.Fill = new SolidColorBrush(Color.FromArgb(bBrightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                    }                            

                    // When the key has no Style, the zones keep their new fills and their previous
                    // style stays in place.
                    if (StyleResource != null)
                    {
                        // All three zones share the same Style instance. Their Tag moves to "Stop"
                        // first, and then back to "Start" only after the pause and the style
                        // assignment.
                        Zone1.Tag = "Stop";
                        Zone2.Tag = "Stop";
                        Zone3.Tag = "Stop";
                        Thread.Sleep(SleepTime);

                        Zone1.Style = StyleResource;
                        Zone2.Style = StyleResource;
                        Zone3.Style = StyleResource;
                        Zone1.Tag = "Start";
                        Zone2.Tag = "Start";
                        Zone3.Tag = "Start";
                    }
                }
                              
            }
        }
    }
}
