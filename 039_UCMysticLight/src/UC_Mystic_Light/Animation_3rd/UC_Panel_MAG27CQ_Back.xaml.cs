/*
 * Previews lighting effects on a back panel by stopping the storyboard from the last call, tagging
 * the base path "Stop" and then, for one device identifier only, applying the requested EnumStyle.
 * Static and music effects assign a named Style to the base path. All other effects tint a shared
 * element and begin a named Storyboard, with no layer visibility switched in code. The unmatched
 * case falls through to a lookup by style name, so new effects need only a matching "Animations_"
 * resource.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_MAG27CQ_Back.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_MAG27CQ_Back : UserControl
    {
        Style StyleResource;
        /// <summary>
        /// Only index 0 is used; it keeps the storyboard started by the last call so the next call
        /// can stop it first.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[1];
        int SleepTime = 10;

        public UC_Panel_MAG27CQ_Back()
        {
            InitializeComponent();
        }

        /// <summary>
        /// In_ColorValue needs at least three bytes (red, green, blue); fewer throws before any
        /// effect is applied.
        /// </summary>
        public void SetStyleEffect(string MainDevice, EnumStyle style, Byte[] In_ColorValue)
        {
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null)
                {
                    Array_Storyboard[i].Stop();
                }
            }

            // Pure black {0,0,0} sets alpha 0, so the requested brush becomes transparent; any
            // other colour keeps alpha 255.
            byte Brush_A = 255;
            if ((In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0))
            {
                Brush_A = 0;
            }

            // Only the Tag is reset here. The Style and Fill from an earlier call stay on Path1
            // until a later branch replaces them.
            Path1.Tag = "Stop";
            System.Threading.Thread.Sleep(SleepTime);

            string Tag_Name = "Animation"; //Style tag _ name
            // For any other identifier nothing is started, but the previous storyboard has already
            // been stopped and Path1 is tagged "Stop".
            if (MainDevice == "VID_1462&PID_3FA4")
            {
                switch (style)
                {
                    case EnumStyle.Off:
                    case EnumStyle.NoAnimation:
                    case EnumStyle.Breathing:
                    case EnumStyle.Flashing:
                    case EnumStyle.Doubleflashing:
                        StyleResource = (Style)TryFindResource(Tag_Name + "_" + style.ToString());
                        Path1.Fill = new SolidColorBrush(Color.FromArgb(Brush_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource != null)
                        {
                            Path1.Style = StyleResource; Path1.Tag = "Start";
                        }
                        break;
                    case EnumStyle.MusicPOP:
                    case EnumStyle.MusicRAP:
                    case EnumStyle.MusicPlay:
                        StyleResource = (Style)TryFindResource(Tag_Name + "_MusicPOP");
                        if (StyleResource != null)
                        {
                            Path1.Style = StyleResource; Path1.Tag = "Start";
                        }
                        break;
                    case EnumStyle.MusicJAZZ:
                    case EnumStyle.MusicMovie:
                        StyleResource = (Style)TryFindResource(Tag_Name + "_Music");
                        Path1.Fill = new SolidColorBrush(Color.FromArgb(Brush_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource != null)
                        {
                            Path1.Style = StyleResource; Path1.Tag = "Start";
                        }
                        break;
                    // Uses the fixed key "Animations_ColorRing" for both styles and ignores the
                    // colour bytes.
                    case EnumStyle.Default:
                    case EnumStyle.Rainbow:
                        Array_Storyboard[0] = (Storyboard)TryFindResource("Animations_ColorRing");
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    // Stack and Meteor tint the same element as Marquee, and each looks up its own
                    // storyboard, such as "Animations_Stack".
                    case EnumStyle.Stack:
                    case EnumStyle.Meteor:
                        Path_marquee_colorwave_visor_doublemeteor.Fill = new SolidColorBrush(Color.FromArgb(Brush_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = (Storyboard)TryFindResource(Tag_Name + "s_" + style.ToString());
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    case EnumStyle.JCORSAIR_Marquee:
                        Path_marquee_colorwave_visor_doublemeteor.Fill = new SolidColorBrush(Color.FromArgb(Brush_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = (Storyboard)TryFindResource(Tag_Name + "s_" + style.ToString());
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    // The colour is fixed at red. Only the alpha comes from the input, so a black
                    // request makes the red fill invisible. The storyboard key ends in "_0"
                    // ("Animations_Lightning_0").
                    case EnumStyle.Lightning:
                        Path1.Fill = new SolidColorBrush(Color.FromArgb(Brush_A, 255, 0, 0));
                        Array_Storyboard[0] = (Storyboard)TryFindResource(Tag_Name + "s_" + style.ToString() + "_0");
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    // Energy tints a different element from the Stack, Meteor and Marquee
                    // branches.
                    case EnumStyle.Energy:
                        Path_pulse_blink.Fill = new SolidColorBrush(Color.FromArgb(Brush_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = (Storyboard)TryFindResource(Tag_Name + "s_" + style.ToString());
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    // Any style without its own case, including the remaining named effects,
                    // starts the storyboard keyed "Animations_" plus its name if that resource
                    // exists, and applies no colour.
                    default:
                        Array_Storyboard[0] = (Storyboard)TryFindResource(Tag_Name + "s_" + style.ToString());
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
