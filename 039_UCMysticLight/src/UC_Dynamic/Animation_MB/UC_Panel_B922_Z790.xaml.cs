/*
 * Drives a WPF motherboard-panel preview that shows a lighting effect picked by index from a table
 * of resource names. SetStyleEffect takes a style index and an RGB color, hides the Animation
 * element, then takes one of two paths depending on whether the chosen name begins with
 * "Animations". That path recolors some zone shapes, stops every stored storyboard, shows
 * Animation again and begins the storyboard resource with that name. The other path recolors
 * Zone1–Zone3 and applies a Style resource with that name to them. The started storyboard is kept
 * in a field so the next call can stop it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Dynamic.Animation_MB
{
    public partial class UC_Panel_B922_Z790 : UserControl
    {
        /// <summary>
        /// Holds the Style looked up on the non-"Animations" path; it is reassigned on every such
        /// call, and null when no Style resource has that name.
        /// </summary>
        System.Windows.Style StyleResource;

        /// <summary>
        /// Storyboard slots that SetStyleEffect stops before starting a new effect; the shown code
        /// writes only slot 0, and the non-"Animations" path stops the slot indexed by In_Area.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[3];
        /// <summary>
        /// Milliseconds passed to Thread.Sleep between visibility, storyboard and style changes.
        /// </summary>
        int SleepTime = 10;

        /// <summary>
        /// In_StyleIndex indexes this table, so it must be 0–20 or the lookup throws. Each name is
        /// also the resource key searched with TryFindResource, and a name starting with
        /// "Animations" selects the storyboard path.
        /// </summary>
        string[] ItemStylesName = new string[] {
            "Animation_Off",                    //0
            "Animations_Default",               //1
            "Animation_NoAnimation",            //2
            "Animation_Breathing",              //3
            "Animation_Flashing",               //4
            "Animation_Doubleflashing",         //5
            "Animations_JCORSAIR_Visor",        //6

            "Animations_Stack",                 //7
            "Animations_JCORSAIR_Marquee",      //8
            "Animation_CPUTemp",                //9

            "Animations_Meteor",                //10
            "Animations_Lightning",             //11
            "Animations_Rainbow",               //12
            "Animations_ColorRing",             //13
            "Animations_JCORSAIR_ColorShift",   //14
            "Animation_Random",                 //15
            "Animations_Pop",                   //16
            "Animations_Rap",                   //17
            "Animation_Music",                  //18
            "Animation_MusicPOP",               //19
            "Animations_Movie"                  //20
        };

        public UC_Panel_B922_Z790()
        {
            InitializeComponent();
        }

        /// <summary>
        /// In_ColorValue must hold at least three bytes, read as red, green, blue. For example,
        /// index 10 with {255,0,0} fills Zone7–Zone9 opaque red and begins the "Animations_Meteor"
        /// storyboard.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // Any area above 0 returns at once, so only 0 or a negative area is handled here.
            if (In_Area > 0)
                return;

            byte _opacity;

            _opacity = 255;

            // Pure black becomes alpha 0, so a {0,0,0} color leaves the filled zones transparent
            // rather than painting them black.
            if ((In_ColorValue[0] == 0x00) && (In_ColorValue[1] == 0x00) && (In_ColorValue[2] == 0x00))
                _opacity = 0x00;

            // Animation stays hidden on the non-"Animations" path; only the storyboard path makes
            // it visible again.
            Animation.Visibility = Visibility.Hidden;

            // IndexOf equal to 0 means the name starts with "Animations"; "Animation_" names such
            // as index 3 "Animation_Breathing" go to the else branch.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                System.Threading.Thread.Sleep(SleepTime);

                // For these eight effects the zones keep their current fills and only the
                // storyboard is restarted.
                if (!ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow") &&                                  //12
                     !ItemStylesName[In_StyleIndex].Equals("Animations_Lightning") &&                               //11
                     !ItemStylesName[In_StyleIndex].Equals("Animations_Default") &&                                 //1
                     !ItemStylesName[In_StyleIndex].Equals("Animations_ColorRing") &&                               //13
                     !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorShift") &&                     //14
                     !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Visor") &&                          //6

                     !ItemStylesName[In_StyleIndex].Equals("Animations_Pop") &&                                     //16
                     !ItemStylesName[In_StyleIndex].Equals("Animations_Rap"))                                       //17
                {
                    #region
                    // Each case paints its own trio of zone shapes with the one color before the
                    // matching storyboard runs.
                    switch (ItemStylesName[In_StyleIndex])
                    {
                        case "Animations_Meteor":
                            Zone7.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Zone8.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Zone9.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;

                        case "Animations_JCORSAIR_Marquee":
                            Zone19.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Zone20.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Zone21.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;

                        case "Animations_Stack":
                            Zone22.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Zone23.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Zone24.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;

                        case "Animation_Random":
                            Zone25.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Zone26.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Zone27.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;

                        case "Animations_Movie":
                            Zone40.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Zone41.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Zone42.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                    }
                    #endregion
                }

                // Stops every stored storyboard, not just slot 0, so no earlier effect keeps
                // running alongside the new one.
                for (int i = 0; i < Array_Storyboard.Length; i++)
                {
                    if (Array_Storyboard[i] != null)
                        Array_Storyboard[i].Stop();
                }

                // The pause sits between stopping the old storyboards and showing Animation and
                // beginning the new one.
                System.Threading.Thread.Sleep(SleepTime);

                Animation.Visibility = Visibility.Visible;

                // A name without a Storyboard resource leaves slot 0 null, so nothing starts and
                // the next call's stop loop skips it.
                Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;

                if (Array_Storyboard[0] != null)
                    Array_Storyboard[0].Begin();

                return;
            }
            else
            {
                // A resource with this name that is not a Style gives null here, and the zones are
                // then recolored but keep their current style.
                StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;

                // With the earlier early return, this branch runs only for area 0; a negative area
                // does nothing beyond the lookup above.
                if (In_Area > -1)
                {
                    if (Array_Storyboard[In_Area] != null)
                        Array_Storyboard[In_Area].Stop();

                    // The four static effects may take per-zone colors; every other
                    // non-"Animations" effect paints all three zones with In_ColorValue.
                    switch (ItemStylesName[In_StyleIndex])
                    {
                        case "Animation_NoAnimation":
                        case "Animation_Breathing":
                        case "Animation_Flashing":
                        case "Animation_Doubleflashing":
                            // When bColorsAll is false, Zone1–Zone3 take entries 0, 1 and 2 of
                            // Array_MultiColorValue, each read as three RGB bytes, while alpha
                            // still comes from In_ColorValue, so a black In_ColorValue hides all
                            // three.
                            if (MainData.main_window.bColorsAll)
                            {
                                Zone1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Zone2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Zone3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            }
                            else
                            {
                                Zone1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_opacity, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                                Zone2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_opacity, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                                Zone3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_opacity, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));
                            }
                            break;

                        // For example, index 0 "Animation_Off" lands here and paints all three
                        // zones with In_ColorValue.
                        default:
                            Zone1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Zone2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Zone3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_opacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                    }


                    // Tag goes to "Stop" before and to "Start" after the Style is assigned, so
                    // each zone sees its Tag change around every style application, even when the
                    // same Style is applied again.
                    if (StyleResource != null)
                    {
                        Zone1.Tag = "Stop";
                        Zone2.Tag = "Stop";
                        Zone3.Tag = "Stop";

                        // Blocks the calling thread for SleepTime milliseconds between setting the
                        // tags to "Stop" and applying the new Style.
                        System.Threading.Thread.Sleep(SleepTime);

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
