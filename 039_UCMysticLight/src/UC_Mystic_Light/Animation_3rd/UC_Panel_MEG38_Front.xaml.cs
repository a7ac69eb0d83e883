/*
 * Drives a front-panel preview with the same scheme as the back panel. Five static styles set a
 * resource Style and colour on the base path_for_Velnefen shape, Rainbow and Meteor reveal their
 * own elements, and every other style reveals RainbowWave_x1. Array_Storyboard keeps the last
 * started animation so each new call stops it before switching.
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
    /// UC_Panel_MEG38_Front.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_MEG38_Front : UserControl
    {
        /// <summary>
        /// A single slot that each animated case overwrites; it is null until an animation is
        /// found, and the stop loop skips null.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[1];
        Style StyleResource;
        int SleepTime = 10;

        public UC_Panel_MEG38_Front()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 設定畫面特效
        /// </summary>
        public void SetStyleEffect(string MainDevice,EnumStyle style, byte[] In_ColorValue, bool bRainbowMode = false)
        {
            // 同時僅能有一個Storyboard執行
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null)
                {
                    Array_Storyboard[i].Stop();
                }
            }

            byte brightness = 255;
            // Black input yields alpha 0 and therefore a transparent brush, while any non-zero
            // channel yields alpha 255. The array must hold at least three bytes.
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                brightness = 0;
            }
            // Resets all three effect elements to hidden and the base path to visible with Tag
            // "Stop", so each case only has to reveal its own element.
            RainbowWave_x1.Visibility = Visibility.Hidden;
            ColorShift_x1.Visibility = Visibility.Hidden;
            Meteor_x1.Visibility = Visibility.Hidden;

            path_for_Velnefen.Visibility = Visibility.Visible;
            path_for_Velnefen.Tag = "Stop";
            // Holds the UI thread for SleepTime milliseconds before the new effect is applied.
            Thread.Sleep(SleepTime);

            string KeyName = "Animation";

           
            #region F1 - Set Animation
            switch (style)
            {
                case EnumStyle.Off:
                case EnumStyle.NoAnimation:
                case EnumStyle.Breathing:
                case EnumStyle.Flashing:
                case EnumStyle.Doubleflashing:
                    {
                        // Looks up a Style such as "Animation_Doubleflashing"; the Fill is set
                        // regardless, and the Tag turns "Start" only when the lookup succeeds.
                        StyleResource = TryFindResource(string.Concat(KeyName, "_", style.ToString())) as Style;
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
                        ColorShift_x1.Visibility = Visibility.Visible;
                        path_for_Velnefen.Visibility = Visibility.Hidden;
                        // The Rainbow effect is drawn on ColorShift_x1 and animated by the
                        // "Animations_Rainbow" storyboard.
                        Array_Storyboard[0] = TryFindResource(string.Concat(KeyName, "s_", style.ToString())) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                    }
                    break;
                case EnumStyle.Meteor:
                    {
                        Meteor_x1.Visibility = Visibility.Visible;
                        path_for_Velnefen.Visibility = Visibility.Hidden;
                        Meteor_x1.Fill = new SolidColorBrush(Color.FromArgb(brightness, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = TryFindResource(string.Concat(KeyName, "s_", style.ToString())) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                    }
                    break;
                default:
                    {
                        // Every style not listed above lands here. RainbowWave_x1 is shown and
                        // "Animations_" plus the style name is tried; a missing storyboard leaves
                        // that element shown but still.
                        RainbowWave_x1.Visibility = Visibility.Visible;
                        path_for_Velnefen.Visibility = Visibility.Hidden;
                        Array_Storyboard[0] = TryFindResource(string.Concat(KeyName, "s_", style.ToString())) as Storyboard;
                        if (Array_Storyboard[0] != null)
                        {
                            Array_Storyboard[0].Begin();
                        }
                    }
                    break;
            }


            #endregion

        }
    }
}
