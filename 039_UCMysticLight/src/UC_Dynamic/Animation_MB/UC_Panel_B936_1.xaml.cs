/*
 * Does the same job for a panel with one shape, BasicStyle: every call stops any stored
 * storyboard, then either starts the storyboard named by an "Animations" entry or fills BasicStyle
 * and applies the Style of that name.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Security.Cryptography;


using BRIVERIA_CommonAPI;
using BRIVERIA_CommonAPI.Aura_API;

namespace UC_Dynamic.Animation_MB
{
    /// <summary>
    /// UC_Panel_B936_1.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_B936_1 : UserControl
    {
        private Storyboard[] Array_Storyboard = new Storyboard[1];
        private Style StyleResource;

        int SleepTime = 10;
        string[] ItemStylesName = new string[9] { "Animation_Off",
                                                   "Animation_Default",
                                                   "Animation_NoAnimation",
                                                   "Animation_Breathing",
                                                   "Animations_Rainbow",
                                                   "Animation_Music",
                                                   "Animation_Flashing",
                                                   "Animation_Doubleflashing",
                                                   "Animations_Random"};
        #region 初始設定
        public UC_Panel_B936_1()
        {
            this.InitializeComponent();

        }
        #endregion
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // Stopping happens on every call before either path runs.
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null)
                {
                    Array_Storyboard[i].Stop();
                }
            }

            //建立顏色 
            byte _a = 255;
            // Input 0,0,0 gives alpha 0, so the shape becomes fully transparent; In_ColorValue
            // needs at least three bytes.
            if ((In_ColorValue[0] == 0) && (In_ColorValue[1] == 0) && (In_ColorValue[2] == 0))
            {
                _a = 0;
            }


            Animation.Visibility = Visibility.Hidden;


            // Only "Animations_Rainbow" (index 4) and "Animations_Random" (index 8) take this
            // path; if no storyboard is found, the layer is still made visible with nothing
            // running.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {

                System.Threading.Thread.Sleep(SleepTime);
                Animation.Visibility = Visibility.Visible;
                Array_Storyboard[0] = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                if (Array_Storyboard[0] != null)
                {
                    Array_Storyboard[0].Begin();
                    return;
                }
            }
            else
            {
                StyleResource = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Style;


                // BasicStyle is marked "Stop" here and becomes "Start" only once a style is found,
                // so a missing style leaves it at "Stop" with the new fill.
                BasicStyle.Tag = "Stop";
                System.Threading.Thread.Sleep(SleepTime);


                // Default ignores the input colour and fills white using the alpha above, so a
                // 0,0,0 input still makes it transparent; it then applies the
                // "Animation_NoAnimation" style.
                if (ItemStylesName[In_StyleIndex] == "Animation_Default")
                {
                    BasicStyle.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_a, 255, 255, 255));
                    StyleResource = this.TryFindResource("Animation_NoAnimation") as Style;
                }
                else
                {
                    BasicStyle.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(_a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                }



                if (StyleResource != null)
                {
                    BasicStyle.Style = StyleResource;
                    BasicStyle.Tag = "Start";
                }
            }
        }
    }
}
