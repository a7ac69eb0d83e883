/*
 * Shows a lighting effect on the panel preview. SetStyleEffect first stops the storyboard left by
 * its previous call, hides the Animation element, tags All as "Stop" and pauses briefly. Only for
 * one device ID does it then pick a resource by style: solid and music styles put a Style on All,
 * while moving effects show Animation, colour one shape and begin a Storyboard. That Storyboard is
 * kept in Array_Storyboard so the next call can stop it. Colour comes from the first three bytes
 * of In_ColorValue, with all-zero black made fully transparent.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UC_Panel_NXG25_Back
    {

        System.Windows.Style StyleResource = null;
        /// <summary>
        /// A single slot holding the storyboard begun by the last call, so the next call can stop
        /// it.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[1];
        /// <summary>
        /// Milliseconds Thread.Sleep blocks the calling thread, which must be the thread that owns
        /// these elements.
        /// </summary>
        int SleepTime = 10;//停止後延遲時間

        public UC_Panel_NXG25_Back()
        {
            InitializeComponent();

        }

        /// <summary>
        /// 燈光顯示動畫模式程式部分
        /// </summary>
        /// <param name="MainDevice">USB Device VID PID</param>
        public void SetStyleEffect(string MainDevice, EnumStyle style, byte[] In_ColorValue)
        {
            //清除上一個狀態-----------------------------------
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                // The slot is null before any storyboard has started, and again when
                // TryFindResource found nothing.
                if (Array_Storyboard[i] != null)
                {
                    Array_Storyboard[i].Stop();
                }
            }
            //-------------------------------------清除上一個狀態


            byte a = 255;
            // Needs at least three bytes, or indexing throws. RGB 0,0,0 gets alpha 0, so black is
            // shown as transparent; any other colour is fully opaque.
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                a = 0;
            }

            Animation.Visibility = System.Windows.Visibility.Hidden;
            // Tag becomes "Start" again only when a Style is actually applied, so a missing
            // resource leaves it at "Stop".
            All.Tag = "Stop";
            System.Threading.Thread.Sleep(SleepTime);
            string Style_SB = "Animation";

            // For any other device ID the method ends after the reset, and nothing new is shown.
            if (MainDevice == "VID_1462&PID_3FA4")
            {
                switch (style)
                {
                    case EnumStyle.Off:
                    case EnumStyle.NoAnimation:
                    case EnumStyle.Breathing:
                    case EnumStyle.Flashing:
                    case EnumStyle.Doubleflashing:
                        // The key is built from the enum name, e.g. Breathing gives
                        // "Animation_Breathing".
                        StyleResource = TryFindResource(Style_SB + "_" + style.ToString()) as Style;
                        All.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        // If no Style is found, the new Fill is still set but All keeps its
                        // previous Style.
                        if (StyleResource != null)
                        {
                            All.Style = StyleResource;
                            All.Tag = "Start";
                        }
                        break;
                    case EnumStyle.MusicPOP:
                    case EnumStyle.MusicRAP:
                    case EnumStyle.MusicPlay:
                        // All three music styles share one key. No Fill is set here, so All keeps
                        // its earlier colour.
                        StyleResource = TryFindResource(Style_SB + "_MusicPOP") as Style;
                        if (StyleResource != null)
                        {
                            All.Style = StyleResource;
                            All.Tag = "Start";
                        }
                        break;
                    case EnumStyle.MusicJAZZ:
                    case EnumStyle.MusicMovie:
                        StyleResource = TryFindResource("Animation_Music") as Style;
                        All.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource != null)
                        {
                            All.Style = StyleResource;
                            All.Tag = "Start";
                        }
                        break;

                    case EnumStyle.Default:
                    case EnumStyle.Rainbow:
                        Animation.Visibility = System.Windows.Visibility.Visible;
                        // Default and Rainbow share a fixed key and ignore In_ColorValue.
                        Array_Storyboard[0] = TryFindResource("Animations_ColorRing") as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.Meteor:
                        Animation.Visibility = System.Windows.Visibility.Visible;
                        Meteor.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        // The "s_" gives the storyboard key, e.g. "Animations_Meteor", which
                        // differs from the Style keys above.
                        Array_Storyboard[0] = TryFindResource(Style_SB + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.Stack:
                        Animation.Visibility = System.Windows.Visibility.Visible;
                        Stack.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = TryFindResource(Style_SB + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.JCORSAIR_Marquee:
                        Animation.Visibility = System.Windows.Visibility.Visible;
                        Marquee.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = TryFindResource(Style_SB + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    // Lightning keeps Animation hidden and uses only alpha a from the input, so
                    // black input still makes it transparent.
                    case EnumStyle.Lightning:
                        //固定顏色
                        All.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(a, 255, 0, 0));
                        // Key example: "Animations_Lightning_0".
                        Array_Storyboard[0] = TryFindResource(Style_SB + "s_" + style.ToString() + "_0") as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;

                    case EnumStyle.Energy:
                        Animation.Visibility = System.Windows.Visibility.Visible;
                        Energy.Fill = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = TryFindResource(Style_SB + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;

                    // Remaining styles start a storyboard named after the enum value and set no
                    // colour.
                    default:
                        Animation.Visibility = System.Windows.Visibility.Visible;
                        Array_Storyboard[0] = TryFindResource(Style_SB + "s_" + style.ToString()) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                }
            }
        }
    }
}
