using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace UC_Mystic_Light.Animation_VGA
{
    public partial class UC_Panel_3080_TRIO_NB_N3_Front : UserControl {
        private Style StyleResource;

        private Storyboard[] Array_Storyboard = new Storyboard[1];

        private int SleepTime = 10;

        private string[] ItemStylesName = new string[14]
        {
            "Animation_Off",
            "Animations_Rainbow",
            "Animations_Magic",
            "Animations_Patrolling",
            "Animations_Streaming",
            "Animations_Lightning",
            "Animations_Flowing",
            "Animations_Whirling",
            "Animations_FadeIn",
            "Animation_NoAnimation",
            "Animation_Breathing",
            "Animation_Flashing",
            "Animation_Doubleflashing",
            "Animations_Rainbow"
        };

        public UC_Panel_3080_TRIO_NB_N3_Front()
        {
            InitializeComponent();
        }

        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue, bool bRainbowMode = false)
        {
            if (!In_AllArea && In_Area != 1)
            {
                return;
            }

            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null)
                {
                    Array_Storyboard[i].Stop();
                }
            }

            byte a = byte.MaxValue;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                a = 0;
            }

            Animation.Visibility = Visibility.Collapsed;
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                pelravel.Tag = "Stop";
                System.Threading.Thread.Sleep((System.TimeSpan)TimeSpan.FromMilliseconds(SleepTime));
                switch (ItemStylesName[In_StyleIndex])
                {
                    case "Animations_Patrolling":
                        ((Shape)pelravel3).Fill = (Brush)new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Flowing":
                        ((Shape)pelravel5).Fill = (Brush)new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Whirling":
                        ((Shape)pelravel7).Fill = (Brush)new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_FadeIn":
                        ((Shape)Color3).Fill = (Brush)new SolidColorBrush(Color.FromArgb(a, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                        ((Shape)Color4).Fill = (Brush)new SolidColorBrush(Color.FromArgb(a, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
                        break;
                }

                Animation.Visibility = Visibility.Visible;
                if (bRainbowMode)
                {
                    if (ItemStylesName[In_StyleIndex].Equals("Animations_Flowing") || ItemStylesName[In_StyleIndex].Equals("Animations_Whirling"))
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

                if (Array_Storyboard[0] != null)
                {
                    Array_Storyboard[0].Begin();
                }
            }
            else
            {
                StyleResource = (TryFindResource(ItemStylesName[In_StyleIndex]) as Style);
                if (In_AllArea || In_Area == 1)
                {
                    ((Shape)pelravel).Fill = (Brush)new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    if (StyleResource != null)
                    {
                        pelravel.Tag = "Stop";
                        System.Threading.Thread.Sleep((System.TimeSpan)TimeSpan.FromMilliseconds(SleepTime));
                        ((FrameworkElement)pelravel).Style = StyleResource;
                        pelravel.Tag = "Start";
                    }
                }
            }
        }

    }
}
