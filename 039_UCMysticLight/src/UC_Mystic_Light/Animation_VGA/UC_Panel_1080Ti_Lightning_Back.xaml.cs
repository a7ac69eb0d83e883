/*
 * Shows a lighting preset on the six Path shapes of the card's back panel, and reacts only to area
 * 0 or to an all-area request. SetStyleEffect turns a style index into a resource key through
 * ItemStylesName. Names that start with "Animations" begin a Storyboard found under that key.
 * Other names apply a Style of that name to all six paths. The one-slot storyboard array carries
 * state between calls, because each call first stops the storyboard the previous call started.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Media.Animation;
using System.Threading;
using System;

namespace UC_Mystic_Light.Animation_VGA
{
    /// <summary>
    /// UC_Panel_1080Ti_Lightning_Back.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_1080Ti_Lightning_Back : UserControl
    {
        Style StyleResource;
        /// <summary>
        /// Holds only the storyboard started by the last call, so the next SetStyleEffect can stop
        /// it before choosing another. It stays null until an Animations style has found its
        /// resource.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[1];

        private List<Rectangle> listRest = new List<Rectangle>();
        private List<RadioButton> listRadio = new List<RadioButton>();
        public UC_Panel_1080Ti_Lightning_Back()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Number of milliseconds Thread.Sleep blocks the calling thread after the paths are tagged
        /// "Stop" and before their fill or style changes.
        /// </summary>
        private int SleepTime = 10;

        /// <summary>
        /// In_StyleIndex must be a valid index into ItemStylesName and In_ColorValue must hold at
        /// least three bytes (red, green, blue), or the indexing throws. bRainbowMode matters only
        /// in the Animations branch, where it skips the solid fill and can select a "_rainbow"
        /// storyboard.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue, bool bRainbowMode = false)
        {
            // A per-area call for any area other than 0 leaves this panel untouched.
            if (!In_AllArea)
            {
                if (In_Area != 0) { return; }
            }
            // 先把全部的動作關閉起來，才繼續執行下一步
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null) { Array_Storyboard[i].Stop(); }
            }

            //黑色RGB設成透明
            byte byteColor = 255;
            // Pure black becomes fully transparent: {0,0,0} gives #00000000, while {255,0,0} keeps
            // alpha 255 and gives #FFFF0000.
            if (In_ColorValue[0] == 0x00 && In_ColorValue[1] == 0x00 && In_ColorValue[2] == 0x00)
            {
                byteColor = 0;
            }

            // Only names starting with "Animations" take this branch; "Animation_Off" and
            // "Animation_Breathing" lack the s and fall to the Style branch below.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                Path1.Tag = "Stop";
                Path2.Tag = "Stop";
                Path3.Tag = "Stop";
                Path4.Tag = "Stop";
                Path5.Tag = "Stop";
                Path6.Tag = "Stop";
                Thread.Sleep(SleepTime);
                // Rainbow, RainDrop, Magic and rainbow mode keep the paths' current fill instead
                // of painting the chosen colour.
                if (!ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow") && !ItemStylesName[In_StyleIndex].Equals("Animations_RainDrop") && !ItemStylesName[In_StyleIndex].Equals("Animations_Magic") && bRainbowMode == false)
                {
                    Path1.Fill = new SolidColorBrush(Color.FromArgb(byteColor, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path2.Fill = new SolidColorBrush(Color.FromArgb(byteColor, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path3.Fill = new SolidColorBrush(Color.FromArgb(byteColor, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path4.Fill = new SolidColorBrush(Color.FromArgb(byteColor, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path5.Fill = new SolidColorBrush(Color.FromArgb(byteColor, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path6.Fill = new SolidColorBrush(Color.FromArgb(byteColor, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                }
                if (bRainbowMode == true)
                {
                    // In rainbow mode these five styles use a dedicated key, e.g. index 7 looks up
                    // "Animations_Rhythm_rainbow"; every other Animations name uses its plain key.
                    if (ItemStylesName[In_StyleIndex].Equals("Animations_Rhythm") || ItemStylesName[In_StyleIndex].Equals("Animations_Dance") ||
                    ItemStylesName[In_StyleIndex].Equals("Animations_Extending") || ItemStylesName[In_StyleIndex].Equals("Animations_Laminating") ||
                    ItemStylesName[In_StyleIndex].Equals("Animations_Wriggling"))
                    {
                        Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex] + "_rainbow") as Storyboard;
                    }
                    else
                    {
                        Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                    }
                }
                else
                {
                    Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                }

                // TryFindResource yields null for a missing key, and the cast yields null for a
                // non-Storyboard. In either case nothing starts and the paths keep the Stop tag
                // and any fill just set.
                if (Array_Storyboard[0] != null)
                {
                    Array_Storyboard[0].Begin();
                }
            }
            else
            {
                // Here the name is looked up as a Style rather than a Storyboard, e.g. index 10
                // looks up "Animation_Breathing".
                StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
                if (In_AllArea || In_Area == 0)
                {
                    Path1.Tag = "Stop";
                    Path2.Tag = "Stop";
                    Path3.Tag = "Stop";
                    Path4.Tag = "Stop";
                    Path5.Tag = "Stop";
                    Path6.Tag = "Stop";
                    Thread.Sleep(SleepTime);
                    Path1.Fill = new SolidColorBrush(Color.FromArgb(byteColor, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path2.Fill = new SolidColorBrush(Color.FromArgb(byteColor, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path3.Fill = new SolidColorBrush(Color.FromArgb(byteColor, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path4.Fill = new SolidColorBrush(Color.FromArgb(byteColor, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path5.Fill = new SolidColorBrush(Color.FromArgb(byteColor, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path6.Fill = new SolidColorBrush(Color.FromArgb(byteColor, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));


                    // Without a matching Style the paths keep their old Style, take the new fill
                    // and stay tagged "Stop"; only a found Style switches them to "Start".
                    if (StyleResource != null)
                    {
                        Path1.Style = StyleResource;
                        Path2.Style = StyleResource;
                        Path3.Style = StyleResource;
                        Path4.Style = StyleResource;
                        Path5.Style = StyleResource;
                        Path6.Style = StyleResource;

                        Path1.Tag = "Start";
                        Path2.Tag = "Start";
                        Path3.Tag = "Start";
                        Path4.Tag = "Start";
                        Path5.Tag = "Start";
                        Path6.Tag = "Start";
                    }
                }
            }
        }
        /// <summary>
        /// Maps In_StyleIndex to resource names. Indexes 1 and 14 hold the same name, so they
        /// select the same resources.
        /// </summary>
        private string[] ItemStylesName = new string[]
            {
                "Animation_Off", "Animations_Rainbow", "Animations_RainDrop", "Animations_Magic", "Animations_Dance",
                "Animations_Extending", "Animations_Laminating", "Animations_Rhythm","Animations_Wriggling",
                "Animation_Lasting", "Animation_Breathing", "Animation_Heartbeat","Animation_Doubleflashing",
                "Animations_Jumping","Animations_Rainbow"
            };
    }
}
