/*
 * Drives a WPF panel preview that either plays a storyboard or applies a Style to its paths,
 * depending on the chosen lighting effect. A caller passes an area flag, an effect index into
 * ItemStylesName and an RGB color to SetStyleEffect. Names that begin with "Animations" recolor
 * the paths that effect uses and start a storyboard looked up from the control's resources; the
 * others recolor the five base paths and swap their Style. The storyboard started is kept in
 * Array_Storyboard so the next call can stop it before switching effects, and pure black input is
 * drawn fully transparent.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light.Animation_VGA
{
    /// <summary>
    /// UC_Panel_2060_GAMING.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_2060_GAMING : UserControl
    {

        /// <summary>
        /// Style last looked up by name in the style branch; null when the resource is missing or
        /// isn't a Style, in which case the base paths keep their current style.
        /// </summary>
        Style StyleResource;
        /// <summary>
        /// Holds the storyboard started by the previous call so the next call can stop it first; a
        /// single slot, since only one storyboard is started per call. It stays null until an
        /// animation effect finds its resource.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[1];

        /// <summary>
        /// Milliseconds the calling thread sleeps after the base paths are tagged Stop and before
        /// the new effect is applied. Because this method touches WPF elements it runs on their
        /// dispatcher thread, so each call blocks that thread this long.
        /// </summary>
        int SleepTime = 10;
        /// <summary>
        /// Effect names indexed by In_StyleIndex, so valid indexes are 0 to 20; each name is also
        /// the resource key looked up. The prefix picks the branch: "Animations_..." entries play a
        /// storyboard, "Animation_..." entries apply a Style. Index 20 repeats the name at index 1,
        /// so both select the same storyboard.
        /// </summary>
        string[] ItemStylesName = new string[] {  
              "Animation_Off",
              "Animations_Rainbow",  
              "Animations_Flowing",
              "Animations_Magic",
              "Animations_Patrolling",
              "Animations_RainDrop",
              "Animations_Lightning",
              "Animations_Marquee",
              "Animations_Meteor",
              "Animations_Stack",
              "Animations_Dance",
              "Animations_Rhythm",
              "Animations_Whirling",
              "Animations_Twisting",
              "Animations_FadeIn",
              "Animations_Crossing",
              "Animation_NoAnimation",
              "Animation_Breathing",
              "Animation_Flashing",
              "Animation_Doubleflashing",
              "Animations_Rainbow"
        };

        /// <summary>
        /// Builds the visual tree from the XAML, which creates the named paths and the Animation1
        /// and Animation2 elements used below.
        /// </summary>
        public UC_Panel_2060_GAMING()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Applies effect In_StyleIndex with color In_ColorValue, whose first three bytes are read
        /// as red, green and blue; an index outside 0..20 or a shorter color array throws
        /// IndexOutOfRangeException. Only the whole panel or area 0 is handled. bRainbowMode
        /// matters only in the animation branch, where it selects a "_rainbow" storyboard for eight
        /// of the effects.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue, bool bRainbowMode = false)
        {

            // Any specific area other than 0 is ignored: In_AllArea false with In_Area 1 returns
            // before anything changes, including the storyboard that is already running.
            if (!In_AllArea && In_Area != 0)
            {
                return;
            }

            // Stops the previous effect's storyboard before anything is recolored or started, so
            // the old and new effects do not run together; null slots (first call, or a resource
            // that wasn't found) are skipped.
            for (int i = 0; i < Array_Storyboard.Length; i++) { 
                if ( Array_Storyboard[i] != null) {
                    Array_Storyboard[i].Stop();
                }
            }

            // Alpha used for every brush built below. An input of 0,0,0 gives alpha 0, so black
            // renders as fully transparent rather than as a black fill; any other color, for
            // example 0,0,1, stays opaque at 0xFF.
            byte Color_Alpha_ForOffsetting = 0xFF;
            if (In_ColorValue[0] == 0x00 && In_ColorValue[1] == 0x00 && In_ColorValue[2] == 0x00)
            {
                Color_Alpha_ForOffsetting = 0x00;
            }

            // Both animation layers are hidden for every effect and shown again only in the
            // animation branch, so style-based effects leave them hidden.
            this.Animation1.Visibility = Visibility.Hidden;
            this.Animation2.Visibility = Visibility.Hidden;

            // Prefix test: only names starting with "Animations" match. "Animation_Breathing"
            // differs at its tenth character ('_' versus 's'), so IndexOf returns -1 and it takes
            // the style branch, while "Animations_Meteor" returns 0.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                // Marks the five base paths Stop before the animation layers are shown; this
                // branch never sets them back to Start, which happens only when a style effect is
                // applied later.
                PathUp.Tag = "Stop";
                Path1.Tag = "Stop";
                Path2.Tag = "Stop";
                Path3.Tag = "Stop";
                Path4.Tag = "Stop";

                // Pause between the Stop tags and the recolor; the style branch has the same
                // SleepTime pause before its style swap.
                System.Threading.Thread.Sleep(SleepTime);

                // Recolors only the paths each animation's storyboard uses. Rainbow, Flowing,
                // Magic, RainDrop and Lightning have no case, so their paths keep whatever fill
                // they had and only the storyboard changes.
                switch (ItemStylesName[In_StyleIndex])
                {
                    case "Animations_Patrolling":
                        {
                            this.Path5.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Path6.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Path7.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Path8.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.PathUp1.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            break;
                        }

                    case "Animations_Dance":
                        {
                            this.Path21.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Path22.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Path23.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Path24.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.PathUp5.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            break;
                        }

                    case "Animations_Rhythm":
                        {
                            this.Path29.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Path30.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Path31.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Path32.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.PathUp7.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            break;
                        }

                    case "Animations_Stack":
                        {
                            this.Path37.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Path38.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Path39.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Path40.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.PathUp9.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            break;
                        }

                    case "Animations_Whirling":
                        {
                            this.Path45.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Path46.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Path47.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Path48.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.PathUp11.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            break;
                        }
                    case "Animations_Twisting":
                        {
                            this.Path53.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Path54.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Path55.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Path56.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.PathUp13.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            break;
                        }
                    case "Animations_FadeIn":
                        {
                            // FadeIn uses two colors, taken from entries 0 and 1 of the main
                            // window's Array_MultiColorValue instead of In_ColorValue, while the
                            // alpha still comes from In_ColorValue. Each of those entries must
                            // hold at least three bytes.
                            this.Path61.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                            this.Path611.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));

                            this.PathUp15.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                            this.PathUp155.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));

                            break;
                        }
                    case "Animations_Crossing":
                        {
                            this.Path66.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Path67.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Path68.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Path69.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.PathUp17.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            break;
                        }
                    case "Animations_Marquee":
                        {
                            this.Path74.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Path75.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Path76.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Path77.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.PathUp19.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            break;
                        }

                    case "Animations_Meteor":
                        {
                            this.Path82.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Path83.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Path84.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Path85.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.PathUp21.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            break;
                        }
                }

                // Shows the animation layers again after recoloring and before the storyboard
                // starts.
                this.Animation1.Visibility = Visibility.Visible;
                this.Animation2.Visibility = Visibility.Visible;

                // In rainbow mode, the eight effects listed fetch a separate storyboard keyed with
                // a "_rainbow" suffix, for example "Animations_Meteor_rainbow". Every other
                // effect, and every effect outside rainbow mode, uses the plain name.
                if (bRainbowMode)
                {
                    if ((ItemStylesName[In_StyleIndex]).Equals("Animations_Dance") ||
                        (ItemStylesName[In_StyleIndex]).Equals("Animations_Rhythm") ||
                        (ItemStylesName[In_StyleIndex]).Equals("Animations_Marquee") ||
                        (ItemStylesName[In_StyleIndex]).Equals("Animations_Meteor") ||
                        (ItemStylesName[In_StyleIndex]).Equals("Animations_Stack") ||
                        (ItemStylesName[In_StyleIndex]).Equals("Animations_Crossing") ||
                        (ItemStylesName[In_StyleIndex]).Equals("Animations_Whirling") ||
                        (ItemStylesName[In_StyleIndex]).Equals("Animations_Twisting")   )
                    {
                        this.Array_Storyboard[0] = TryFindResource((ItemStylesName[In_StyleIndex]) + "_rainbow") as Storyboard;
                    }
                    else
                    {
                        this.Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                    }
                }
                else
                {
                    this.Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                }

                // TryFindResource returns null when the key is missing, and the as cast yields
                // null when the resource isn't a Storyboard. Either way nothing starts, the slot
                // holds null, and the next call's stop loop skips it.
                if (this.Array_Storyboard[0] != null )
                {
                    this.Array_Storyboard[0].Begin();
                }
            }
            else
            {
                // Style effects look up a Style under the effect name, for example
                // "Animation_Breathing"; "Animation_Off" goes through the same lookup.
                StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;

                if (In_AllArea || In_Area == 0)
                {
                    // The five base paths take the input color whether or not a Style was found,
                    // so black input makes them transparent even when the lookup fails.
                    this.PathUp.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.Path1.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.Path2.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.Path3.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.Path4.Fill = new SolidColorBrush(Color.FromArgb(Color_Alpha_ForOffsetting, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                    if (StyleResource != null)
                    {
                        // The style swap is bracketed by a Stop tag and a Start tag on every base
                        // path, with the SleepTime pause after Stop.
                        PathUp.Tag = "Stop";
                        Path1.Tag = "Stop";
                        Path2.Tag = "Stop";
                        Path3.Tag = "Stop";
                        Path4.Tag = "Stop";

                        System.Threading.Thread.Sleep(SleepTime);

                        // All five base paths get the same Style instance.
                        this.PathUp.Style = StyleResource;
                        this.Path1.Style = StyleResource;
                        this.Path2.Style = StyleResource;
                        this.Path3.Style = StyleResource;
                        this.Path4.Style = StyleResource;


                        PathUp.Tag = "Start";
                        Path1.Tag = "Start";
                        Path2.Tag = "Start";
                        Path3.Tag = "Start";
                        Path4.Tag = "Start";
                    }
                }
            }
        }
    }
}
