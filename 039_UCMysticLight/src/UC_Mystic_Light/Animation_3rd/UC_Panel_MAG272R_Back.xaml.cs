/*
 * Drives the back-panel preview of a monitor. SetStyleEffect turns a lighting style and an RGB
 * colour into one of two effects: a Style applied to the All element, or a Storyboard resource
 * that runs while the Animation element is visible. Each call first resets the panel. It stops the
 * storyboard left by the previous call, hides Animation, tags All with "Stop" and pauses briefly.
 * Only after that, and only when MainDevice matches one exact device string, does it pick and
 * start the new effect. Array_Storyboard is the state carried from one call to the next, and it is
 * what lets the next call stop the running animation.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_MAG272R_Back.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_MAG272R_Back : UserControl
    {
        /// <summary>
        /// Holds the last Style found by TryFindResource. It is overwritten by every static or
        /// music style and read only within the same call, so its value means nothing between
        /// calls.
        /// </summary>
        Style StyleResource;
        /// <summary>
        /// One slot for the storyboard started by the last animated style, which the next call
        /// stops before anything new begins. Styles applied to All are never stored here, so that
        /// stop loop does not affect them.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[1];
        /// <summary>
        /// Milliseconds the calling thread is blocked after the reset. The method touches WPF
        /// elements, so it must run on their dispatcher thread, and the UI pauses this long on
        /// every style change.
        /// </summary>
        int SleepTime = 10;

        public UC_Panel_MAG272R_Back()
        {
            InitializeComponent();
        }
        /// <summary>
        /// In_ColorValue must hold at least three bytes, read as red, green and blue. A shorter or
        /// null array throws when it is first indexed, after the previous storyboard has already
        /// been stopped.
        /// </summary>
        public void SetStyleEffect(string MainDevice, EnumStyle style, byte[] In_ColorValue)
        {
            #region 關閉上一個動畫
            // Stops whatever storyboard the previous call began. An empty slot is skipped, so the
            // first call does nothing here.
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null)
                {
                    Array_Storyboard[i].Stop();
                }
            }
            #endregion
            // Alpha for every colour brush built below. Black input (0,0,0) gives alpha 0, making
            // the element fully transparent, and any other colour gives 255. For example, (0,0,1)
            // still yields an opaque, nearly black fill.
            byte Opacity__b = 255;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                Opacity__b = 0;
            }

            // This reset runs for every device and style. Animation is shown again only by the
            // storyboard branches, so after a static or music style it stays hidden.
            Animation.Visibility = Visibility.Hidden;

            // All keeps its previous Style and Fill at this point; only its Tag is reset. The Tag
            // changes to "Start" only when a matching Style is found and applied, so a missing
            // resource leaves All tagged "Stop".
            All.Tag = "Stop";
            System.Threading.Thread.Sleep(SleepTime);

            // Resource keys are built from this prefix. Styles use "Animation_" plus a name, and
            // storyboards use "Animations_" plus the style name, so EnumStyle.Meteor looks up
            // "Animations_Meteor".
            string AnimationParent = "Animation";

            // Any other device string leaves the panel in its reset state: previous storyboard
            // stopped, Animation hidden and All tagged "Stop".
            if (MainDevice == "VID_1462&PID_3FA4")
            {
                switch (style)
                {
                    #region 顯示動畫
                    #region 單一顏色footer快速閃爍
                    // Off and NoAnimation follow the same path as the breathing and flashing
                    // styles. For example, Breathing loads "Animation_Breathing". All is painted
                    // with the caller's colour even when that lookup fails.
                    case EnumStyle.Off:
                    case EnumStyle.NoAnimation:
                    case EnumStyle.Breathing:
                    case EnumStyle.Flashing:
                    case EnumStyle.Doubleflashing:
                        StyleResource = (Style)TryFindResource(AnimationParent + "_" + style.ToString());
                        All.Fill = new SolidColorBrush(Color.FromArgb(Opacity__b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource != null)
                        {
                            All.Style = StyleResource;
                            All.Tag = "Start";
                        }
                        break;
                    //music
                    case EnumStyle.MusicPOP:
                    // POP, RAP and Play all use the single "Animation_MusicPOP" Style and never
                    // touch All.Fill, so All keeps whatever colour an earlier call gave it.
                    case EnumStyle.MusicRAP:
                    case EnumStyle.MusicPlay:
                        StyleResource = (Style)TryFindResource(AnimationParent + "_" + "MusicPOP");
                        if (StyleResource != null)
                        {
                            All.Style = StyleResource;
                            All.Tag = "Start";
                        }
                        break;
                    // JAZZ and Movie share the "Animation_Music" Style and, unlike the POP group,
                    // repaint All with the caller's colour before applying it.
                    case EnumStyle.MusicJAZZ:
                    case EnumStyle.MusicMovie:
                        StyleResource = (Style)TryFindResource(AnimationParent + "_" + "Music");
                        All.Fill = new SolidColorBrush(Color.FromArgb(Opacity__b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource != null)
                        {
                            All.Style = StyleResource;
                            All.Tag = "Start";
                        }
                        break;
                    #endregion
                    #region 彩虹光環
                    // Default and Rainbow ignore the caller's colour and load the fixed key
                    // "Animations_ColorRing" rather than one built from the style name.
                    case EnumStyle.Default:
                    case EnumStyle.Rainbow:
                        Animation.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = (Storyboard)TryFindResource("Animations_ColorRing");
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    #endregion
                    #region 三段波浪 v
                    // Meteor, Stack, JCORSAIR_Marquee and Energy each paint their own named
                    // element with the caller's colour before the lookup. If no storyboard is
                    // found, Animation stays visible with that colour but nothing moves.
                    case EnumStyle.Meteor:
                        Animation.Visibility = Visibility.Visible;
                        Meteor.Fill = new SolidColorBrush(Color.FromArgb(Opacity__b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = (Storyboard)TryFindResource(AnimationParent + "s_" + style.ToString());
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    #endregion
                    #region 玩家滑鼠
                    case EnumStyle.Stack:
                        Animation.Visibility = Visibility.Visible;
                        Stack.Fill = new SolidColorBrush(Color.FromArgb(Opacity__b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = (Storyboard)TryFindResource(AnimationParent + "s_" + style.ToString());
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    #endregion
                    #region 左右滾動
                    case EnumStyle.JCORSAIR_Marquee:
                        Animation.Visibility = Visibility.Visible;
                        Marquee.Fill = new SolidColorBrush(Color.FromArgb(Opacity__b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = (Storyboard)TryFindResource(AnimationParent + "s_" + style.ToString());
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    #endregion
                    #region 閃電炸裂 ?超級紅
                    // Lightning does not reveal Animation and ignores the caller's RGB, painting
                    // All pure red. The alpha still follows the input, so black input (0,0,0)
                    // makes the red fully transparent. Its storyboard key carries a "_0" suffix,
                    // giving "Animations_Lightning_0".
                    case EnumStyle.Lightning:
                        All.Fill = new SolidColorBrush(Color.FromArgb(Opacity__b, 255, 0, 0));
                        Array_Storyboard[0] = (Storyboard)TryFindResource(AnimationParent + "s_" + style.ToString() + "_0");
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;

                    #endregion
                    #region 原子 ok
                    case EnumStyle.Energy:
                        Animation.Visibility = Visibility.Visible;
                        Energy.Fill = new SolidColorBrush(Color.FromArgb(Opacity__b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = (Storyboard)TryFindResource(AnimationParent + "s_" + style.ToString());
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    #endregion
                    #region 行星 x
                    // From Planetary onwards this code sets no fill, so these storyboard styles
                    // ignore In_ColorValue apart from the reset.
                    case EnumStyle.Planetary:
                        Animation.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = (Storyboard)TryFindResource(AnimationParent + "s_" + style.ToString());
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    #endregion
                    #region 流星 x
                    case EnumStyle.DoubleMeteor:
                        Animation.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = (Storyboard)TryFindResource(AnimationParent + "s_" + style.ToString());
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    #endregion
                    #region 閃爍
                    case EnumStyle.JCORSAIR_Blink:
                        Animation.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = (Storyboard)TryFindResource(AnimationParent + "s_" + style.ToString());
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    #endregion
                    #region 時鐘
                    case EnumStyle.JCORSAIR_Clock:
                        Animation.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = (Storyboard)TryFindResource(AnimationParent + "s_" + style.ToString());
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    #endregion
                    #region 顏色呼吸
                    case EnumStyle.JCORSAIR_ColorPulse:
                        Animation.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = (Storyboard)TryFindResource(AnimationParent + "s_" + style.ToString());
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    #endregion
                    #region 顏色流動
                    case EnumStyle.JCORSAIR_ColorShift:
                        Animation.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = (Storyboard)TryFindResource(AnimationParent + "s_" + style.ToString());
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    #endregion
                    #region 顏色波浪
                    case EnumStyle.JCORSAIR_ColorWave:
                        Animation.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = (Storyboard)TryFindResource(AnimationParent + "s_" + style.ToString());
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    #endregion
                    #region 彩虹波浪
                    case EnumStyle.JCORSAIR_RainbowWave:
                        Animation.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = (Storyboard)TryFindResource(AnimationParent + "s_" + style.ToString());
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    #endregion
                    #region 上下移動
                    case EnumStyle.JCORSAIR_Visor:
                    // The default label shares the Visor body. Any style not listed above, such as
                    // Wave or JCORSAIR_Rainbow, shows Animation and looks up "Animations_" plus
                    // its own name. If no such storyboard exists, Animation stays visible but
                    // static.
                    default:
                        Animation.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = (Storyboard)TryFindResource(AnimationParent + "s_" + style.ToString());
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                        #endregion
                        #endregion
                }
            }
        }
    }
}
