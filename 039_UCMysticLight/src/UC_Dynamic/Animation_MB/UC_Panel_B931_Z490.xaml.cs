/*
 * Drives a board-panel preview by turning a style index and an RGB triple into either a running
 * Storyboard or a Style applied to the panel's shapes. SetStyleEffect looks the index up in
 * ItemStylesName. Names that begin with "Animations" take the storyboard path, which may first
 * tint one zone group and then starts the storyboard of that name. Every other name is looked up
 * as a Style and applied to Zone1 to Zone5 and Zone3_Dragon after they are filled. Started
 * storyboards are kept in Array_Storyboard so a later call can stop them, and colour settings are
 * read from the shared MainData.main_window, so calls must come from the thread that owns the
 * control.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Security.Cryptography;
using System.Runtime.InteropServices;


using BRIVERIA_CommonAPI;
using BRIVERIA_CommonAPI.Aura_API;

namespace UC_Dynamic.Animation_MB
{
    /// <summary>
    /// UC_Panel_B931_Z490.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_B931_Z490 : UserControl
    {
        /// <summary>
        /// Holds the storyboard started for each area; with a single slot only area 0 can be
        /// stored, which matches the early return for areas above 0.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[1];
        private Style StyleResource;

        /// <summary>
        /// Pause in milliseconds; each Thread.Sleep blocks the calling thread this long, so a
        /// storyboard call can stall it for 20 ms and a style call for 10 ms.
        /// </summary>
        int SleepTime = 10;
        /// <summary>
        /// Position N names the resource used for style index N, and the "Animations" or
        /// "Animation_" prefix picks the path: index 7 gives "Animations_Stack" (storyboard) and
        /// index 3 gives "Animation_Breathing" (style). Indices 16, 17 and 19 share one name, as do
        /// 18 and 20; an index outside 0 to 20 throws IndexOutOfRangeException.
        /// </summary>
        string[] ItemStylesName = new string[21] { "Animation_Off",
                                                   "Animations_Default",
                                                   "Animation_NoAnimation",
                                                   "Animation_Breathing",
                                                   "Animation_Flashing",
                                                   "Animation_Doubleflashing",
                                                   "Animations_JCORSAIR_Visor",
                                                   "Animations_Stack",
                                                   "Animations_JCORSAIR_Marquee",
                                                   "Animation_CPUTemp",
                                                   "Animations_Meteor",
                                                   "Animations_Lighting",
                                                   "Animations_Rainbow",
                                                   "Animations_ColorRing",
                                                   "Animations_JCORSAIR_ColorShift",
                                                   "Animation_Random",
                                                    "Animation_MusicPOP",
                                                    "Animation_MusicPOP",
                                                    "Animation_Music",
                                                    "Animation_MusicPOP",
                                                    "Animation_Music"};
        #region 初始設定
        public UC_Panel_B931_Z490()
        {
            this.InitializeComponent();

        }
       
        #endregion
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {

            // Areas above 0 have no slot in Array_Storyboard, so they are ignored outright;
            // negative areas continue, but the Lighting check and the In_Area > -1 check below
            // skip most of the work for them.
            if (In_Area > 0)
            {
                return;
            }

            //建立顏色 
            byte _a = 255;
            // An input of exactly 0,0,0 is treated as off: alpha 0 makes every brush built below
            // transparent instead of black, including the per-zone colours of the multi-colour
            // branch. In_ColorValue must hold at least three bytes.
            if ((In_ColorValue[0] == 0) && (In_ColorValue[1] == 0) && (In_ColorValue[2] == 0))
            {
                _a = 0;
            }


            // Hidden on every call that passes the area check; only the non-Lighting storyboard
            // path makes it visible again.
            Animation.Visibility = Visibility.Hidden;


            // IndexOf returning 0 means the name starts with "Animations"; "Animation_" names
            // return -1 and go to the style path.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {

                System.Threading.Thread.Sleep(SleepTime);
                // These six storyboards take no colour from In_ColorValue; the remaining prefixed
                // names first paint one zone group with the chosen colour.
                if (!( ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow") ||
                       ItemStylesName[In_StyleIndex].Equals("Animations_Lighting") ||
                       ItemStylesName[In_StyleIndex].Equals("Animations_Default") ||
                       ItemStylesName[In_StyleIndex].Equals("Animations_ColorRing") ||
                       ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorShift") ||
                       ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Visor")
                       ))
                {
                    // Stack paints Zone11 to Zone15 plus Zone3_Dragon2, Meteor paints Zone6 to
                    // Zone10 plus Zone3_Dragon1, and Marquee paints Zone21 to Zone25 plus
                    // Zone3_Dragon4.
                    switch (ItemStylesName[In_StyleIndex])
                    {
                        case "Animations_Stack":

                            Zone11.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Zone12.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Zone13.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Zone14.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Zone15.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Zone3_Dragon2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            break;
                        case "Animations_Meteor":
                            Zone6.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Zone7.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Zone8.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Zone9.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Zone10.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Zone3_Dragon1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_JCORSAIR_Marquee":
                            Zone21.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Zone22.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Zone23.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Zone24.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Zone25.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Zone3_Dragon4.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        default:
                            break;
                    }
                }

                // Lighting looks up a per-area key (area 0 gives "Animations_Lighting_0"). It
                // stops the storyboard in its slot first and leaves the animation layer hidden.
                if (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting"))
                {
                    // A negative area would index outside Array_Storyboard, so Lighting stops here
                    // for it.
                    if (In_Area < 0)
                    {
                        return;
                    }
                    if (Array_Storyboard[In_Area] != null)
                    {
                        Array_Storyboard[In_Area].Stop();
                    }
                    // When no resource has that key, the slot is left null and nothing runs in it.
                    Array_Storyboard[In_Area] = this.TryFindResource(ItemStylesName[In_StyleIndex] + "_" + In_Area.ToString()) as Storyboard;
                    if (Array_Storyboard[In_Area] != null)
                    {
                        Array_Storyboard[In_Area].Begin();
                        return;
                    }
                }
                else
                {
                    // Every stored storyboard is stopped before a new one starts; this path also
                    // runs for negative areas and always uses slot 0.
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                        {
                            Array_Storyboard[i].Stop();
                        }
                    }
                    System.Threading.Thread.Sleep(SleepTime);
                    // The layer is shown before the lookup, so if no storyboard matches it stays
                    // visible with nothing running.
                    Animation.Visibility = Visibility.Visible;
                    // Keyed by the bare name, for example "Animations_Rainbow" for index 12; a
                    // missing key or a resource that is not a Storyboard gives null.
                    Array_Storyboard[0] = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                        return;
                    }
                }



            }
            else
            {
                // Looked up before the area check; for a negative area nothing below runs, so the
                // style is stored but neither applied nor any zone repainted.
                StyleResource = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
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
                            // For these four names the shared bColorsAll flag picks one colour for
                            // every zone or the per-zone rows of Array_MultiColorValue; all other
                            // style names use In_ColorValue.
                            if (MainData.main_window.bColorsAll)
                            {
                                Zone1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Zone2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Zone3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Zone4.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Zone5.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Zone3_Dragon.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            }
                            else
                            {
                                // Rows 0 to 4 feed Zone1 to Zone5, so the table needs at least
                                // five rows of three bytes.
                                Zone1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_a, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                                Zone2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_a, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                                Zone3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_a, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));
                                Zone4.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_a, MainData.main_window.Array_MultiColorValue[3][0], MainData.main_window.Array_MultiColorValue[3][1], MainData.main_window.Array_MultiColorValue[3][2]));
                                Zone5.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_a, MainData.main_window.Array_MultiColorValue[4][0], MainData.main_window.Array_MultiColorValue[4][1], MainData.main_window.Array_MultiColorValue[4][2]));
                                // Reuses row 2, so Zone3_Dragon always matches Zone3.
                                Zone3_Dragon.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_a, MainData.main_window.Array_MultiColorValue[2][0], MainData.main_window.Array_MultiColorValue[2][1], MainData.main_window.Array_MultiColorValue[2][2]));
                            }
                            break;
                        default:
                            Zone1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Zone2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Zone3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Zone4.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Zone5.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Zone3_Dragon.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                    }

                    // When no Style matches, the zones keep their new fill and old style, and
                    // their Tag is left unchanged.
                    if (StyleResource != null)
                    {
                        // All six shapes get "Stop" before the style is replaced and "Start" after
                        // it; a zone added here needs both steps in the same order.
                        Zone1.Tag = "Stop";
                        Zone2.Tag = "Stop";
                        Zone3.Tag = "Stop";
                        Zone4.Tag = "Stop";
                        Zone5.Tag = "Stop";
                        Zone3_Dragon.Tag = "Stop";

                        System.Threading.Thread.Sleep(SleepTime);

                        Zone1.Style = StyleResource;
                        Zone2.Style = StyleResource;
                        Zone3.Style = StyleResource;
                        Zone4.Style = StyleResource;
                        Zone5.Style = StyleResource;
                        Zone3_Dragon.Style = StyleResource;

                        Zone1.Tag = "Start";
                        Zone2.Tag = "Start";
                        Zone3.Tag = "Start";
                        Zone4.Tag = "Start";
                        Zone5.Tag = "Start";
                        Zone3_Dragon.Tag = "Start";
                    }
                }
            }
        }
    }
}
