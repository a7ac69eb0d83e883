/*
 * Drives the back-panel preview of a second monitor model. The constructor loads a background
 * picture from a fixed install folder. SetStyleEffect turns a lighting style and RGB colour into
 * either a Style on the shared path_for_Velnefen element, or a Storyboard that runs while one of
 * fourteen dedicated "_x1" elements is shown. Every call first resets: it stops the previous
 * storyboard, hides all "_x1" elements, shows path_for_Velnefen tagged "Stop" and pauses briefly.
 * Only when MainDevice matches one exact device string does a switch either style the path and tag
 * it "Start", or hide it, reveal one "_x1" element and begin that element's storyboard.
 * Array_Storyboard is what carries the running animation from one call to the next.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using static System.Collections.Specialized.BitVector32;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_MAG273CQR_Back.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_MAG273CQR_Back : UserControl
    {
        /// <summary>
        /// Holds the last Style found by TryFindResource. It is written and read within a single
        /// call, so its value means nothing between calls.
        /// </summary>
        Style StyleResource;
        /// <summary>
        /// One slot for the storyboard started by the last animated style, which the next call
        /// stops before anything new begins. Styles applied to path_for_Velnefen are not stored
        /// here.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[1];
        /// <summary>
        /// Milliseconds the calling thread blocks after the reset. Because the method changes WPF
        /// elements it runs on their dispatcher thread, so the UI pauses this long on every style
        /// change.
        /// </summary>
        int SleepTime = 10;

        public UC_Panel_MAG273CQR_Back()
        {
            InitializeComponent();
            // Any exception while building or loading the image, such as a missing file, is
            // swallowed. In that case bg is left without a source and the control still constructs
            // normally.
            try
            {
                //使用背景圖片功能須添加一個bitmapimage變數
                BitmapImage myBitmapImage = new BitmapImage();
                myBitmapImage.BeginInit();
                // OnLoad makes EndInit read the whole image into memory. The file is therefore not
                // held open afterwards, and any read error is raised inside this try.
                myBitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                //這裡的source一定要使用絕對路徑，相對的我試過一直失敗
                myBitmapImage.UriSource = new Uri(System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + "\\ExampleVendor\\ExampleVendor Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_Monitor", "MAG273CQR.png"));
                myBitmapImage.EndInit();

                bg.Source = myBitmapImage;
            }
            catch { }
        }
        /// <summary>
        /// In_ColorValue must hold at least three bytes, read as red, green and blue. A shorter or
        /// null array throws at its first index, after the previous storyboard has already been
        /// stopped.
        /// </summary>
        public void SetStyleEffect(string MainDevice, EnumStyle style, byte[] In_ColorValue)
        {
            #region 關閉上一個動畫
            // Stops the storyboard begun by the previous call. An empty slot is skipped, so the
            // first call does nothing here.
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null)
                {
                    Array_Storyboard[i].Stop();
                }
            }
            #endregion
            // Alpha for every colour brush built below. Black (0,0,0) gives 0, making the element
            // fully transparent, and any other colour gives 255. For example, (0,0,1) stays
            // opaque.
            byte Opacity__b = 255;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                Opacity__b = 0;
            }

            #region 關閉並隱藏所有動畫
            // All fourteen dedicated elements are hidden on every call, whatever the device or
            // style. At most one is visible afterwards: the one a storyboard branch reveals.
            Rainbow_x1.Visibility = Visibility.Hidden; // 隱藏所有原生動畫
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

            // 顯示通用元素並停止
            path_for_Velnefen.Visibility = Visibility.Visible;
            // The path is shown with Tag "Stop" but keeps its last Style and Fill. A static or
            // music style moves it to "Start" only once its Style is actually found.
            path_for_Velnefen.Tag = "Stop";
            #endregion

            // This sleep blocks the calling thread after the reset and before any new effect is
            // chosen.
            System.Threading.Thread.Sleep(SleepTime);

            // Styles are looked up as "Animation_" plus a name, and storyboards as "Animations_"
            // plus the style name. For example, EnumStyle.Planetary loads "Animations_Planetary".
            string AnimationParent = "Animation";

            // Any other device string leaves only the reset: previous storyboard stopped, every
            // "_x1" element hidden, and path_for_Velnefen visible and tagged "Stop".
            if (MainDevice == "VID_1462&PID_3FA4")
            {
                switch (style)
                {
                    #region 顯示動畫
                    #region 單一顏色位移效果
                    // Wave and JCORSAIR_Rainbow do nothing beyond the reset. The path stays
                    // visible with its previous Style and Fill and Tag "Stop".
                    case EnumStyle.Wave:
                    case EnumStyle.JCORSAIR_Rainbow:
                        break;
                    #endregion
                    #region 單一顏色footer快速閃爍
                    // Off and NoAnimation share the lookup of the breathing and flashing styles.
                    // For example, Flashing loads "Animation_Flashing". The path is painted with
                    // the caller's colour even if the lookup fails.
                    case EnumStyle.Off:
                    case EnumStyle.NoAnimation:
                    case EnumStyle.Breathing:
                    case EnumStyle.Flashing:
                    case EnumStyle.Doubleflashing:
                        StyleResource = (Style)TryFindResource(AnimationParent + "_" + style.ToString());
                        path_for_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(Opacity__b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource != null)
                        {
                            path_for_Velnefen.Style = StyleResource;
                            path_for_Velnefen.Tag = "Start";
                        }
                        break;
                    //music
                    case EnumStyle.MusicPOP:
                    // POP, RAP and Play all use the one "Animation_MusicPOP" Style and leave the
                    // Fill unchanged, so the path keeps the colour from an earlier call.
                    case EnumStyle.MusicRAP:
                    case EnumStyle.MusicPlay:
                        StyleResource = (Style)TryFindResource(AnimationParent + "_" + "MusicPOP");
                        if (StyleResource != null)
                        {
                            path_for_Velnefen.Style = StyleResource;
                            path_for_Velnefen.Tag = "Start";
                        }
                        break;
                    // JAZZ and Movie share "Animation_Music" and, unlike the POP group, repaint
                    // the path with the caller's colour before styling it.
                    case EnumStyle.MusicJAZZ:
                    case EnumStyle.MusicMovie:
                        StyleResource = (Style)TryFindResource(AnimationParent + "_" + "Music");
                        path_for_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(Opacity__b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource != null)
                        {
                            path_for_Velnefen.Style = StyleResource;
                            path_for_Velnefen.Tag = "Start";
                        }
                        break;
                    #endregion
                    #region 彩虹光環
                    // Default and Rainbow ignore the caller's colour and use the fixed key
                    // "Animations_ColorRing" instead of a name built from the style.
                    case EnumStyle.Default:
                    case EnumStyle.Rainbow:
                        path_for_Velnefen.Visibility = Visibility.Hidden;
                        Rainbow_x1.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = (Storyboard)TryFindResource("Animations_ColorRing");
                        if (Array_Storyboard[0] != null)
                        {

                            Array_Storyboard[0].Begin();
                        }
                        break;
                    #endregion
                    #region 三段波浪 ok
                    // Storyboard styles follow one pattern: hide the path, reveal the matching
                    // "_x1" element, optionally paint it, then begin the storyboard. If the lookup
                    // returns null, the revealed element stays visible but static.
                    case EnumStyle.Meteor:
                        path_for_Velnefen.Visibility = Visibility.Hidden;
                        Meteor_x1.Visibility = Visibility.Visible;
                        Meteor_x1.Fill = new SolidColorBrush(Color.FromArgb(Opacity__b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = (Storyboard)TryFindResource(AnimationParent + "s_" + style.ToString());

                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    #endregion
                    #region 光雨下降
                    case EnumStyle.Stack:
                        path_for_Velnefen.Visibility = Visibility.Hidden;
                        Stack_x1.Visibility = Visibility.Visible;
                        Stack_x1.Fill = new SolidColorBrush(Color.FromArgb(Opacity__b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = (Storyboard)TryFindResource(AnimationParent + "s_" + style.ToString());

                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    #endregion
                    #region 左右滾動
                    case EnumStyle.JCORSAIR_Marquee:
                        path_for_Velnefen.Visibility = Visibility.Hidden;
                        Marquee_x1.Visibility = Visibility.Visible;
                        Marquee_x1.Fill = new SolidColorBrush(Color.FromArgb(Opacity__b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = (Storyboard)TryFindResource(AnimationParent + "s_" + style.ToString());

                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    #endregion
                    #region 閃電炸裂 x
                    // Lightning neither hides the path nor reveals any "_x1" element, and it sets
                    // no fill. Its storyboard, "Animations_Lightning_0", therefore runs while
                    // path_for_Velnefen is still visible and tagged "Stop".
                    case EnumStyle.Lightning:
                        Array_Storyboard[0] = (Storyboard)TryFindResource(AnimationParent + "s_" + style.ToString() + "_0");
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    #endregion
                    #region 原子 ok
                    case EnumStyle.Energy:
                        path_for_Velnefen.Visibility = Visibility.Hidden;
                        Energy_x1.Visibility = Visibility.Visible;
                        // Energy colours its inner element Energy_x1_Velnefen, not the Energy_x1
                        // container.
                        Energy_x1_Velnefen.Fill = new SolidColorBrush(Color.FromArgb(Opacity__b, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = (Storyboard)TryFindResource(AnimationParent + "s_" + style.ToString());
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    #endregion
                    #region 行星 ok
                    // From Planetary onwards this code paints nothing, so these styles ignore
                    // In_ColorValue apart from the alpha reset having no target.
                    case EnumStyle.Planetary:
                        path_for_Velnefen.Visibility = Visibility.Hidden;
                        Planetary_x1.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = (Storyboard)TryFindResource(AnimationParent + "s_" + style.ToString());

                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    #endregion
                    #region 流星 ok
                    case EnumStyle.DoubleMeteor:
                        path_for_Velnefen.Visibility = Visibility.Hidden;
                        DoubleMeteor_x1.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = (Storyboard)TryFindResource(AnimationParent + "s_" + style.ToString());
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    #endregion
                    #region 閃爍
                    case EnumStyle.JCORSAIR_Blink:
                        path_for_Velnefen.Visibility = Visibility.Hidden;
                        Blink_x1.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = (Storyboard)TryFindResource(AnimationParent + "s_" + style.ToString());
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    #endregion
                    #region 時鐘
                    case EnumStyle.JCORSAIR_Clock:
                        path_for_Velnefen.Visibility = Visibility.Hidden;
                        Clock_x1.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = (Storyboard)TryFindResource(AnimationParent + "s_" + style.ToString());
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    #endregion
                    #region 顏色呼吸
                    case EnumStyle.JCORSAIR_ColorPulse:
                        path_for_Velnefen.Visibility = Visibility.Hidden;
                        ColorPulse_x1.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = (Storyboard)TryFindResource(AnimationParent + "s_" + style.ToString());
                        if (Array_Storyboard[0] != null)
                        {

                            Array_Storyboard[0].Begin();
                        }
                        break;
                    #endregion
                    #region 顏色流動
                    case EnumStyle.JCORSAIR_ColorShift:
                        path_for_Velnefen.Visibility = Visibility.Hidden;
                        ColorShift_x1.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = (Storyboard)TryFindResource(AnimationParent + "s_" + style.ToString());
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    #endregion
                    #region 顏色波浪
                    case EnumStyle.JCORSAIR_ColorWave:
                        path_for_Velnefen.Visibility = Visibility.Hidden;
                        ColorWave_x1.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = (Storyboard)TryFindResource(AnimationParent + "s_" + style.ToString());
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    #endregion
                    #region 彩虹波浪
                    case EnumStyle.JCORSAIR_RainbowWave:
                        path_for_Velnefen.Visibility = Visibility.Hidden;
                        RainbowWave_x1.Visibility = Visibility.Visible;
                        Array_Storyboard[0] = (Storyboard)TryFindResource(AnimationParent + "s_" + style.ToString());
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                        break;
                    #endregion
                    #region 上下移動
                    // The switch has no default, so any style not named in a case changes nothing
                    // beyond the reset and starts no storyboard.
                    case EnumStyle.JCORSAIR_Visor:
                        path_for_Velnefen.Visibility = Visibility.Hidden;
                        Visor_x1.Visibility = Visibility.Visible;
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
