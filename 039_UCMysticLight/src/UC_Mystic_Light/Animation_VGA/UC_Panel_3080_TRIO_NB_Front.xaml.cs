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
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace UC_Mystic_Light.Animation_VGA
{
    public partial class UC_Panel_3080_TRIO_NB_Front : UserControl {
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

        public UC_Panel_3080_TRIO_NB_Front(string mkt)
        {
            InitializeComponent();
            if (mkt == "NV")
            {
                bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_VGA/3060 Ti Gaming.png"));
            }
            else if (mkt == "AMD")
            {
                bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_VGA/AMD 6700.png"));
            }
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
                Front1.Tag = "Stop";
                Front2.Tag = "Stop";
                System.Threading.Thread.Sleep((System.TimeSpan)TimeSpan.FromMilliseconds(SleepTime));
                string text = ItemStylesName[In_StyleIndex];
                if (text == "Animations_Patrolling")
                {
                    ((Shape)pelravel3).Fill = (Brush)new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    ((Shape)Front7).Fill = (Brush)new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    ((Shape)Front8).Fill = (Brush)new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                }
                else if (text == "Animations_Flowing")
                {
                    ((Shape)pelravel5).Fill = (Brush)new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    ((Shape)Front11).Fill = (Brush)new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    ((Shape)Front12).Fill = (Brush)new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                }
                else if (text == "Animations_Whirling")
                {
                    ((Shape)pelravel7).Fill = (Brush)new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    ((Shape)Front15).Fill = (Brush)new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    ((Shape)Front16).Fill = (Brush)new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                }
                else if (text == "Animations_FadeIn")
                {
                    ((Shape)Color1).Fill = (Brush)new SolidColorBrush(Color.FromArgb(a, MainData.main_window.Array_MultiColorValue[0][0], MainData.main_window.Array_MultiColorValue[0][1], MainData.main_window.Array_MultiColorValue[0][2]));
                    ((Shape)Color2).Fill = (Brush)new SolidColorBrush(Color.FromArgb(a, MainData.main_window.Array_MultiColorValue[1][0], MainData.main_window.Array_MultiColorValue[1][1], MainData.main_window.Array_MultiColorValue[1][2]));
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
                    ((Shape)Front1).Fill = (Brush)new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    ((Shape)Front2).Fill = (Brush)new SolidColorBrush(Color.FromArgb(a, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    if (StyleResource != null)
                    {
                        pelravel.Tag = "Stop";
                        Front1.Tag = "Stop";
                        Front2.Tag = "Stop";
                        System.Threading.Thread.Sleep((System.TimeSpan)TimeSpan.FromMilliseconds(SleepTime));
                        ((FrameworkElement)pelravel).Style = StyleResource;
                        ((FrameworkElement)Front1).Style = StyleResource;
                        ((FrameworkElement)Front2).Style = StyleResource;
                        pelravel.Tag = "Start";
                        Front1.Tag = "Start";
                        Front2.Tag = "Start";
                    }
                }
            }
        }

    }
}
