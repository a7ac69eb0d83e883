/*
 * Shows a lighting preview for one panel. SetStyleEffect maps a style index through ItemStylesName
 * to a resource key. Keys beginning "Animations" start a storyboard, and the others apply a Style
 * to the three paths. The caller's RGB bytes become solid brushes, and pure black gets alpha 0.
 * The storyboard started last is kept in Array_Storyboard so the next call can stop it before
 * anything else changes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using System.Windows.Threading;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;

namespace UC_Mystic_Light.Animation_VGA
{
    #region UC_Panel_RTX再訂製_全罩閃電效果
    /// <summary>
    /// UC_Panel_2080Ti_LIGNTNING.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_2080Ti_LIGNTNING : UserControl
    {
        /// <summary>
        /// Style last looked up for a static effect; null when the key names no Style resource.
        /// </summary>
        private Style StyleResource;

        /// <summary>
        /// Holds the one storyboard begun by the last animated call. A null slot, as on the first
        /// call or after a failed lookup, is skipped when stopping.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[1];

        /// <summary>
        /// Milliseconds the calling thread pauses after the paths are tagged Stop and before new
        /// brushes or a style are set.
        /// </summary>
        private int SleepTime = 10;
        /// <summary>
        /// Maps the caller's style index to a resource key, and the prefix picks the branch in
        /// SetStyleEffect. "Animations_..." keys are storyboards, while "Animation_..." keys (0 and
        /// 16 to 19) are Styles for the paths. Index 20 repeats the key of index 1. An index
        /// outside 0..20 throws IndexOutOfRangeException.
        /// </summary>
        private string[] ItemStylesName = new string[21]
                    {
            "Animation_Off"//0
                        , "Animations_Rainbow"//1
                        , "Animations_ColourFusion"//2
                        , "Animations_Magic"//3

                        , "Animations_Patrolling"//4
                        , "Animations_Streaming"//5
                        , "Animations_Lightning"//6
                        , "Animations_LightningStrike"//7

                        , "Animations_SingleOverlay"//8
                        , "Animations_ColourOverlay"//9

                        , "Animations_Stack"//10
                        , "Animations_Rhythm"//11
                        , "Animations_Flowing"//12
                        , "Animations_Whirling"//13
                        , "Animations_Twisting"//14
                        , "Animations_FadeIn"//15

                        , "Animation_NoAnimation"//16
                        , "Animation_Breathing"//17
                        , "Animation_Flashing"//18
                        , "Animation_Doubleflashing"//19

                        , "Animations_Rainbow"//20
                    };
        public UC_Panel_2080Ti_LIGNTNING()
        {
            InitializeComponent();
        }
        /// <summary>
        /// In_ColorValue is read as R, G, B from its first three bytes, so it needs at least three.
        /// bRainbowMode only changes which storyboard five of the animated styles use.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue, bool bRainbowMode = false)
        {
            // Only requests for every area or for area 0 go on. Any other area index leaves the
            // panel untouched.
            if (!In_AllArea && (In_Area != 0)) return;

            // Stopping comes first, so the previous storyboard is halted even when the new style
            // is static or its storyboard cannot be found.
            for (int Index = 0; Index < Array_Storyboard.Length; Index++)
            {
                if (Array_Storyboard[Index] != null) Array_Storyboard[Index].Stop();
            }

            // Pure black means no colour set: with R, G and B all 0 the alpha drops to 0, so every
            // brush built below is fully transparent. Any other colour, such as (0, 0, 1), stays
            // opaque.
            byte _This_A = (byte)255;
            //未設色彩 就設定為無  或者用色彩RGB為0
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                _This_A = (byte)0;
            }

            // The animation layer is hidden first and shown again only in the animated branch.
            // That branch needs the key to start with "Animations". Keys such as
            // "Animation_Breathing" fail the test because '_' follows "Animation" instead of 's'.
            this.Animation.Visibility = Visibility.Hidden;
            //只有動態光效需要這樣處理
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                //先清空 目前的動畫
                Path.Tag = "Stop";
                Path1.Tag = "Stop";
                Path2.Tag = "Stop";
                // The pause comes after all three Stop tags and before any fill changes.
                Thread.Sleep(SleepTime);

                #region  遊走 流光 環繞的色彩要特別處理
                // Only these styles take a new colour here. The other animated keys (Rainbow,
                // ColourFusion, Magic, Streaming, Lightning, LightningStrike, ColourOverlay) get
                // no fill from this method.
                switch (ItemStylesName[In_StyleIndex])
                {
                    case "Animations_Patrolling":
                        Patrolling1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_This_A, In_ColorValue[0], In_ColorValue[1],
                                    In_ColorValue[2]));
                        Patrolling2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_This_A, In_ColorValue[0], In_ColorValue[1],
                                    In_ColorValue[2]));
                        break;
                    case "Animations_Flowing":
                        Flowing.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_This_A, In_ColorValue[0], In_ColorValue[1],
                                In_ColorValue[2]));
                        break;
                    case "Animations_Rhythm":
                        Rhythm1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_This_A, In_ColorValue[0], In_ColorValue[1],
                                In_ColorValue[2]));
                        Rhythm2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_This_A, In_ColorValue[0], In_ColorValue[1],
                                In_ColorValue[2]));
                        break;
                    case "Animations_Stack":
                        Stack.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_This_A, In_ColorValue[0], In_ColorValue[1],
                                In_ColorValue[2]));
                        break;
                    case "Animations_Whirling":
                        Whirling.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_This_A, In_ColorValue[0], In_ColorValue[1],
                                In_ColorValue[2]));
                        break;
                    case "Animations_Twisting":
                        Twisting1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_This_A, In_ColorValue[0], In_ColorValue[1],
                                    In_ColorValue[2]));
                        Twisting2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_This_A, In_ColorValue[0], In_ColorValue[1],
                                    In_ColorValue[2]));
                        break;
                    // FadeIn takes its two colours from the main window's first two multi-colour
                    // entries instead of In_ColorValue. It still uses the alpha worked out from
                    // In_ColorValue, so a black In_ColorValue makes both fades transparent.
                    case "Animations_FadeIn":
                        FadeIn1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_This_A,
                                    MainData.main_window.Array_MultiColorValue[0][0],
                                    MainData.main_window.Array_MultiColorValue[0][1],
                                    MainData.main_window.Array_MultiColorValue[0][2]));
                        FadeIn2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_This_A,
                                    MainData.main_window.Array_MultiColorValue[1][0],
                                    MainData.main_window.Array_MultiColorValue[1][1],
                                    MainData.main_window.Array_MultiColorValue[1][2]));
                        break;
                    // SingleOverlay fills both wave shapes; ColourOverlay has no case and keeps
                    // its current fills.
                    case "Animations_SingleOverlay":
                        ColorWave1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_This_A, In_ColorValue[0], In_ColorValue[1],
                                    In_ColorValue[2]));
                        ColorWave2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_This_A, In_ColorValue[0], In_ColorValue[1],
                                    In_ColorValue[2]));

                        break;
                }
                #endregion
                this.Animation.Visibility = Visibility.Visible;

                #region 流光 節奏 堆疊 環繞 扭轉 使用專屬的彩虹動畫

                // In rainbow mode, Flowing, Rhythm, Stack, Whirling and Twisting look up their key
                // with "_rainbow" added, for example "Animations_Stack_rainbow". Every other key
                // is used as it stands, with or without rainbow mode.
                if (bRainbowMode)
                {
                    if (ItemStylesName[In_StyleIndex].Equals("Animations_Flowing")
                        || ItemStylesName[In_StyleIndex].Equals("Animations_Rhythm")
                        || ItemStylesName[In_StyleIndex].Equals("Animations_Stack")
                        || ItemStylesName[In_StyleIndex].Equals("Animations_Whirling")
                        || ItemStylesName[In_StyleIndex].Equals("Animations_Twisting")
                        )
                        Array_Storyboard[0] = this.TryFindResource(ItemStylesName[In_StyleIndex] + "_rainbow") as Storyboard;
                    else
                        Array_Storyboard[0] = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                }
                else
                    Array_Storyboard[0] = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                #endregion

                // TryFindResource returns null for a missing key, and the as cast gives null for a
                // resource of another type. In either case nothing is begun, and the method ends
                // with the animation layer visible.
                if (Array_Storyboard[0] != null)
                {
                    // The storyboard stays in slot 0 so that the next call can stop it.
                    Array_Storyboard[0].Begin();
                    return;
                }
            }
            else//只有靜態顯示需要這麼做
            {
                // Static keys are looked up as Styles; Animation_Off at index 0 also goes this
                // way.
                StyleResource = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Style;

                // Because of the return at the top of the method, this test holds whenever it is
                // reached.
                if (In_AllArea || (In_Area == 0))
                {
                    // Fills are set before the style check, so the colour changes even when no
                    // Style was found for the key.
                    Path.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_This_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_This_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_This_A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    if (StyleResource != null)
                    {
                        //先清空 目前的動畫
                        Path.Tag = "Stop";
                        Path1.Tag = "Stop";
                        Path2.Tag = "Stop";
                        Thread.Sleep(SleepTime);

                        // The same Style goes onto all three paths while they are tagged Stop.
                        Path.Style = StyleResource;
                        Path1.Style = StyleResource;
                        Path2.Style = StyleResource;

                        // Start is set only after every path has its new style, so all three
                        // switch from Stop to Start together.
                        Path.Tag = "Start";
                        Path1.Tag = "Start";
                        Path2.Tag = "Start";
                    }
                }
            }

        }
    }
    #endregion
}
