/*
 * Drives the back-panel lighting preview. SetStyleEffect first stops the running storyboard, hides
 * every per-effect element, and shows the base path_for_Velnefen shape with Tag "Stop". Then, for
 * one device id only, it picks what to show from the requested EnumStyle. Static effects apply a
 * named Style from resources to the base path. Animated effects hide that path, reveal one
 * dedicated element and begin a Storyboard whose key is built from the style name. The single
 * Array_Storyboard slot is the state shared between calls, so each call can stop whatever the
 * previous call started.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Threading;
using System.Windows.Media.Animation;
using System.Windows.Ink;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_MAG301RF_Back.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_MAG301RF_Back : UserControl
    {
        /// <summary>
        /// Holds at most one storyboard: each animated case overwrites slot 0, and the loop at the
        /// top of SetStyleEffect stops whatever the previous call left there. A failed lookup
        /// leaves the slot null, so the next stop loop skips it.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[1];
        /// <summary>
        /// Scratch holder for the Style found by the latest lookup; it is reassigned before every
        /// use, so an earlier value never affects a later call.
        /// </summary>
        Style StyleResource;
        /// <summary>
        /// Milliseconds the calling thread is blocked by Thread.Sleep after the reset and before
        /// the new effect is chosen.
        /// </summary>
        int SleepTime = 10;

        public UC_Panel_MAG301RF_Back()
        {
            // Builds the named elements from XAML; SetStyleEffect relies on all of them existing.
            InitializeComponent();
        }

        /// <summary>
        /// 設定畫面特效
        /// </summary>
        public void SetStyleEffect(string MainDevice,EnumStyle style, byte[]In_ColorValue)
        {
            // 同時僅能有一個Storyboard執行
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                // Stopping first keeps an old animation from running on elements that are about to
                // be hidden or reused. Slots stay null until the first animated effect has been
                // started.
                if (Array_Storyboard[i] != null)
                {
                    Array_Storyboard[i].Stop();
                }
            }

            byte brightness = 255;
            // Alpha is 255 for any colour except pure black, where it drops to 0 and makes the
            // shape fully transparent. For example, {0,0,0} gives an invisible fill while {0,0,1}
            // gives an opaque one. In_ColorValue needs at least three entries, or this line throws
            // after the storyboard has already been stopped.
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                brightness = 0;
            }
            // All fourteen effect elements start hidden so each case below only has to reveal the
            // one it uses. A case that reveals nothing leaves only the base path showing.
            Rainbow_x1.Visibility = Visibility.Hidden;
            Meteor_x1.Visibility = Visibility.Hidden;
            Stack_x1.Visibility = Visibility.Hidden;
            Planetary_x1.Visibility = Visibility.Hidden;
            DoubleMeteor_x1.Visibility = Visibility.Hidden;
            Energy_x1.Visibility = Visibility.Hidden;
            Blink_x1.Visibility = Visibility.Hidden;
            Clock_x1.Visibility = Visibility.Hidden;
            ColorPulse_x1.Visibility = Visibility.Hidden;
            ColorShift_x1.Visibility = Visibility.Hidden;
            ColorWave_x1.Visibility = Visibility.Hidden;
            Marquee_x1.Visibility = Visibility.Hidden;
            RainbowWave_x1.Visibility = Visibility.Hidden;
            Visor_x1.Visibility = Visibility.Hidden;

            // The base path is visible and tagged "Stop" by default; only the Style-based cases
            // set the Tag to "Start", and only when their Style was found. It keeps its previous
            // Style and Fill unless a case below replaces them.
            path_for_Velnefen.Visibility = Visibility.Visible;
            path_for_Velnefen.Tag = "Stop";
            // Because this method touches UI elements it runs on the control's UI thread, so that
            // thread is blocked for SleepTime (10 ms) between the reset and the new effect.
            Thread.Sleep(SleepTime);

            // Base of every resource key: "Animation_" plus a style name for Styles, and
            // "Animations_" plus a style name for Storyboards. For example, EnumStyle.Meteor gives
            // "Animations_Meteor".
            string KeyName = "Animation";

            // Only this exact device id string gets an effect. For any other value the method ends
            // after the reset above, leaving the base path visible, tagged "Stop", with no
            // storyboard running.
            if (MainDevice == "VID_1462&PID_3FA4")
            {
                #region startend_x1_3e
                switch (style)
                {
                    // These two styles do nothing beyond the reset, so the base path stays visible
                    // with its previous Style and Fill.
                    case EnumStyle.Wave:
                    case EnumStyle.JCORSAIR_Rainbow:
                        break;
                    case EnumStyle.Off:
                    case EnumStyle.NoAnimation:
                    case EnumStyle.Breathing:
                    case EnumStyle.Flashing:
                    case EnumStyle.Doubleflashing:
                        {
                            // The key is "Animation_" plus the enum name, e.g.
                            // "Animation_Breathing". The Fill is set even when no Style is found,
                            // so the base path still shows the chosen colour statically.
                            StyleResource = TryFindResource(string.Concat(KeyName, "_", style.ToString())) as Style;
                            path_for_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                path_for_Velnefen.Style = StyleResource;
                                path_for_Velnefen.Tag = "Start";
                            }
                        }
                        break;
                    case EnumStyle.MusicPOP:
                    case EnumStyle.MusicRAP:
                    case EnumStyle.MusicPlay:
                        {
                            // All three music styles share the "Animation_MusicPOP" Style and
                            // leave the Fill as it was, unlike the other Style-based cases.
                            StyleResource = TryFindResource(string.Concat(KeyName, "_MusicPOP")) as Style;
                            if (StyleResource != null)
                            {
                                path_for_Velnefen.Style = StyleResource;
                                path_for_Velnefen.Tag = "Start";
                            }
                        }
                        break;
                    case EnumStyle.MusicJAZZ:
                    case EnumStyle.MusicMovie:
                        {
                            // These two share the "Animation_Music" Style and, unlike the POP
                            // group, also recolour the base path.
                            StyleResource = TryFindResource(string.Concat(KeyName, "_Music")) as Style;
                            path_for_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                path_for_Velnefen.Style = StyleResource;
                                path_for_Velnefen.Tag = "Start";
                            }
                        }
                        break;
                    case EnumStyle.Rainbow:
                        {
                            path_for_Velnefen.Visibility = Visibility.Hidden;
                            Rainbow_x1.Visibility = Visibility.Visible;
                            // Rainbow uses the fixed key "Animations_ColorRing" rather than one
                            // built from the style name, and applies no colour.
                            Array_Storyboard[0] = TryFindResource("Animations_ColorRing") as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                        }
                        break;
                    case EnumStyle.Default:
                        {
                            // Same element and same "Animations_ColorRing" storyboard as the
                            // Rainbow case.
                            path_for_Velnefen.Visibility = Visibility.Hidden;
                            Rainbow_x1.Visibility = Visibility.Visible;
                            Array_Storyboard[0] = TryFindResource("Animations_ColorRing") as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                        }
                        break;
                    case EnumStyle.Meteor:
                        {
                            path_for_Velnefen.Visibility = Visibility.Hidden;
                            Meteor_x1.Visibility = Visibility.Visible;
                            Meteor_x1.Fill = new SolidColorBrush(Color.FromArgb(brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            // The key here is "Animations_Meteor". Meteor, Stack and Marquee each
                            // paint their own element with the requested colour before the
                            // storyboard starts.
                            Array_Storyboard[0] = TryFindResource(string.Concat(KeyName, "s_", style.ToString())) as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                        }
                        break;
                    case EnumStyle.Stack:
                        {
                            path_for_Velnefen.Visibility = Visibility.Hidden;
                            Stack_x1.Visibility = Visibility.Visible;
                            Stack_x1.Fill = new SolidColorBrush(Color.FromArgb(brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Array_Storyboard[0] = TryFindResource(string.Concat(KeyName, "s_", style.ToString())) as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                        }
                        break;
                    case EnumStyle.JCORSAIR_Marquee:
                        {
                            path_for_Velnefen.Visibility = Visibility.Hidden;
                            Marquee_x1.Visibility = Visibility.Visible;
                            Marquee_x1.Fill = new SolidColorBrush(Color.FromArgb(brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            // The key becomes "Animations_JCORSAIR_Marquee", so the resource name
                            // must carry the full enum name, prefix included.
                            Array_Storyboard[0] = TryFindResource(string.Concat(KeyName, "s_", style.ToString())) as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                        }
                        break;
                    case EnumStyle.Lightning:
                        {
                            // Lightning looks up "Animations_Lightning_0" but reveals no element
                            // and does not hide the base path. Whatever that storyboard animates
                            // therefore runs alongside the visible base path.
                            Array_Storyboard[0] = TryFindResource(string.Concat(KeyName, "s_", style.ToString(),"_0")) as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                        }
                        break;
                    case EnumStyle.Energy:
                        {
                            path_for_Velnefen.Visibility = Visibility.Hidden;
                            Energy_x1.Visibility = Visibility.Visible;
                            // Colour goes on the inner Energy_x1_Velnefen shape, not on the
                            // Energy_x1 container that is made visible.
                            Energy_x1_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Array_Storyboard[0] = TryFindResource(string.Concat(KeyName, "s_", style.ToString())) as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                        }
                        break;
                    case EnumStyle.Planetary:
                        {
                            path_for_Velnefen.Visibility = Visibility.Hidden;
                            Planetary_x1.Visibility = Visibility.Visible;
                            // From here on the cases apply no colour: each dedicated element keeps
                            // whatever brushes it already has.
                            Array_Storyboard[0] = TryFindResource(string.Concat(KeyName, "s_", style.ToString())) as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                        }
                        break;
                    case EnumStyle.DoubleMeteor:
                        {
                            path_for_Velnefen.Visibility = Visibility.Hidden;
                            DoubleMeteor_x1.Visibility = Visibility.Visible;
                            Array_Storyboard[0] = TryFindResource(string.Concat(KeyName, "s_", style.ToString())) as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                        }
                        break;
                    case EnumStyle.JCORSAIR_Blink:
                        {
                            path_for_Velnefen.Visibility = Visibility.Hidden;
                            Blink_x1.Visibility = Visibility.Visible;
                            Array_Storyboard[0] = TryFindResource(string.Concat(KeyName, "s_", style.ToString())) as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                        }
                        break;
                    case EnumStyle.JCORSAIR_Clock:
                        {
                            path_for_Velnefen.Visibility = Visibility.Hidden;
                            Clock_x1.Visibility = Visibility.Visible;
                            Array_Storyboard[0] = TryFindResource(string.Concat(KeyName, "s_", style.ToString())) as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                        }
                        break;
                    case EnumStyle.JCORSAIR_ColorPulse:
                        {
                            path_for_Velnefen.Visibility = Visibility.Hidden;
                            ColorPulse_x1.Visibility = Visibility.Visible;
                            Array_Storyboard[0] = TryFindResource(string.Concat(KeyName, "s_", style.ToString())) as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                        }
                        break;
                    case EnumStyle.JCORSAIR_ColorShift:
                        {
                            path_for_Velnefen.Visibility = Visibility.Hidden;
                            ColorShift_x1.Visibility = Visibility.Visible;
                            Array_Storyboard[0] = TryFindResource(string.Concat(KeyName, "s_", style.ToString())) as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                        }
                        break;
                    case EnumStyle.JCORSAIR_ColorWave:
                        {
                            path_for_Velnefen.Visibility = Visibility.Hidden;
                            ColorWave_x1.Visibility = Visibility.Visible;
                            Array_Storyboard[0] = TryFindResource(string.Concat(KeyName, "s_", style.ToString())) as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                        }
                        break;
                    case EnumStyle.JCORSAIR_RainbowWave:
                        {
                            path_for_Velnefen.Visibility = Visibility.Hidden;
                            RainbowWave_x1.Visibility = Visibility.Visible;
                            Array_Storyboard[0] = TryFindResource(string.Concat(KeyName, "s_", style.ToString())) as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                        }
                        break;
                    case EnumStyle.JCORSAIR_Visor:
                        {
                            path_for_Velnefen.Visibility = Visibility.Hidden;
                            Visor_x1.Visibility = Visibility.Visible;
                            Array_Storyboard[0] = TryFindResource(string.Concat(KeyName, "s_", style.ToString())) as Storyboard;
                            if (Array_Storyboard[0] != null)
                            {
                                Array_Storyboard[0].Begin();
                            }
                        }
                        break;
                    // Any unlisted style ends with only the base path visible, tagged "Stop", and
                    // no storyboard running.
                    default:
                        break;
                }
                #endregion

                return;
            }
        }
    }


}
