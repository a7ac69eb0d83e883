using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using Microsoft.Win32;

namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UC_Panel_MPG321URX_Back : UserControl {
        private Style StyleResource;

        private Storyboard[] Array_Storyboard = new Storyboard[1];
        private int SleepTime = 10;

        public UC_Panel_MPG321URX_Back()
        {
            InitializeComponent();
            try
            {
                System.Windows.Media.Imaging.BitmapImage myBitmapImage = new System.Windows.Media.Imaging.BitmapImage();

                myBitmapImage.BeginInit();
                myBitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                myBitmapImage.UriSource = new Uri(
                    System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\Northwind\Northwind Suite\Mystic Light\Images\MiddleZone\Style_Button_Monitor", @"MPG321URXQD-OLED_2D2.png")
                    );
                myBitmapImage.EndInit();
                this.bg.Source = myBitmapImage;
            }
            catch
            {
            }
        }

        public void SetStyleEffect(string MainDevice, EnumStyle style, byte[] In_ColorValue)
        {
            byte num = 255;
            string str = "Animation";
            for (int index = 0; index < Array_Storyboard.Length; ++index)
            {
                if (Array_Storyboard[index] != null)
                    Array_Storyboard[index].Stop();
            }
            if ((int)In_ColorValue[0] == 0 && (int)In_ColorValue[1] == 0 && (int)In_ColorValue[2] == 0)
                num = 0;
            this.Rainbow_x1.Visibility = Visibility.Hidden;
            this.Meteor_x1.Visibility = Visibility.Hidden;
            this.Stack_x1.Visibility = Visibility.Hidden;
            this.Planetary_x1.Visibility = Visibility.Hidden;
            this.DoubleMeteor_x1.Visibility = Visibility.Hidden;
            this.Energy_x1.Visibility = Visibility.Hidden;
            this.Blink_x1.Visibility = Visibility.Hidden;
            this.Clock_x1.Visibility = Visibility.Hidden;
            this.ColorPulse_x1.Visibility = Visibility.Hidden;
            this.ColorShift_x1.Visibility = Visibility.Hidden;
            this.ColorWave_x1.Visibility = Visibility.Hidden;
            this.Marquee_x1.Visibility = Visibility.Hidden;
            this.RainbowWave_x1.Visibility = Visibility.Hidden;
            this.Visor_x1.Visibility = Visibility.Hidden;
            this.Pop_x1.Visibility = Visibility.Hidden;
            this.Rap_x1.Visibility = Visibility.Hidden;
            this.Movie_x1.Visibility = Visibility.Hidden;
            this.path_for_Andy.Visibility = Visibility.Visible;
            this.path_for_Andy.Tag = "Stop";
            System.Threading.Thread.Sleep(SleepTime);

            if (MainDevice == "VID_1462&PID_3FA4")
            {
                switch (style)
                {
                    case EnumStyle.Wave:
                    case EnumStyle.JCORSAIR_Rainbow:
                        break;
                    case EnumStyle.Off:
                    case EnumStyle.NoAnimation:
                    case EnumStyle.Breathing:
                    case EnumStyle.Flashing:
                    case EnumStyle.Doubleflashing:
                        this.StyleResource = this.TryFindResource((object)(str + "_" + style.ToString())) as Style;
                        this.path_for_Andy.Fill = (Brush)new SolidColorBrush(Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (this.StyleResource == null)
                            break;
                        this.path_for_Andy.Style = this.StyleResource;
                        this.path_for_Andy.Tag = (object)"Start";
                        break;
                    case EnumStyle.MusicPOP:
                    case EnumStyle.MusicRAP:
                    case EnumStyle.MusicPlay:
                        this.StyleResource = this.TryFindResource((object)(str + "_" + "MusicPOP")) as Style;
                        if (this.StyleResource == null)
                            break;
                        this.path_for_Andy.Style = this.StyleResource;
                        this.path_for_Andy.Tag = (object)"Start";
                        break;
                    case EnumStyle.MusicJAZZ:
                    case EnumStyle.MusicMovie:
                        this.StyleResource = this.TryFindResource((object)(str + "_" + "Music")) as Style;
                        this.path_for_Andy.Fill = (Brush)new SolidColorBrush(Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (this.StyleResource == null)
                            break;
                        this.path_for_Andy.Style = this.StyleResource;
                        this.path_for_Andy.Tag = (object)"Start";
                        break;
                    case EnumStyle.Default:
                    case EnumStyle.Rainbow:
                        this.path_for_Andy.Visibility = Visibility.Hidden;
                        this.Rainbow_x1.Visibility = Visibility.Visible;
                        this.Array_Storyboard[0] = this.TryFindResource((object)("Animations_ColorRing")) as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                            this.Array_Storyboard[0].Begin();
                        break;
                    case EnumStyle.Meteor:
                        this.path_for_Andy.Visibility = Visibility.Hidden;
                        this.Meteor_x1.Visibility = Visibility.Visible;
                        this.Meteor_x1.Fill = (Brush)new SolidColorBrush(Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.Array_Storyboard[0] = this.TryFindResource((object)(str + "s_" + style.ToString())) as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                            this.Array_Storyboard[0].Begin();
                        break;
                    case EnumStyle.Stack:
                        this.path_for_Andy.Visibility = Visibility.Hidden;
                        this.Stack_x1.Visibility = Visibility.Visible;
                        this.Stack_x1.Fill = (Brush)new SolidColorBrush(Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.Array_Storyboard[0] = this.TryFindResource((object)(str + "s_" + style.ToString())) as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                            this.Array_Storyboard[0].Begin();
                        break;
                    case EnumStyle.JCORSAIR_Marquee:
                        this.path_for_Andy.Visibility = Visibility.Hidden;
                        this.Marquee_x1.Visibility = Visibility.Visible;
                        this.Marquee_x1.Fill = (Brush)new SolidColorBrush(Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.Array_Storyboard[0] = this.TryFindResource((object)(str + "s_" + style.ToString())) as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                            this.Array_Storyboard[0].Begin();
                        break;
                    case EnumStyle.Lightning:
                        this.Array_Storyboard[0] = this.TryFindResource((object)(str + "s_" + style.ToString() + "_0")) as Storyboard;
                        if (this.Array_Storyboard[0] == null)
                            break;
                        this.Array_Storyboard[0].Begin();
                        break;
                    case EnumStyle.Energy:
                        this.path_for_Andy.Visibility = Visibility.Hidden;
                        this.Energy_x1.Visibility = Visibility.Visible;
                        this.Energy_x1_Andy.Fill = (Brush)new SolidColorBrush(Color.FromArgb(num, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.Array_Storyboard[0] = this.TryFindResource((object)(str + "s_" + style.ToString())) as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                            this.Array_Storyboard[0].Begin();
                        break;
                    case EnumStyle.Planetary:
                        this.path_for_Andy.Visibility = Visibility.Hidden;
                        this.Planetary_x1.Visibility = Visibility.Visible;
                        this.Array_Storyboard[0] = this.TryFindResource((object)(str + "s_" + style.ToString())) as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                            this.Array_Storyboard[0].Begin();
                        break;
                    case EnumStyle.DoubleMeteor:
                        this.path_for_Andy.Visibility = Visibility.Hidden;
                        this.DoubleMeteor_x1.Visibility = Visibility.Visible;
                        this.Array_Storyboard[0] = this.TryFindResource((object)(str + "s_" + style.ToString())) as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                            this.Array_Storyboard[0].Begin();
                        break;
                    case EnumStyle.JCORSAIR_Blink:
                        this.path_for_Andy.Visibility = Visibility.Hidden;
                        this.Blink_x1.Visibility = Visibility.Visible;
                        this.Array_Storyboard[0] = this.TryFindResource((object)(str + "s_" + style.ToString())) as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                            this.Array_Storyboard[0].Begin();
                        break;
                    case EnumStyle.JCORSAIR_Clock:
                        this.path_for_Andy.Visibility = Visibility.Hidden;
                        this.Clock_x1.Visibility = Visibility.Visible;
                        this.Array_Storyboard[0] = this.TryFindResource((object)(str + "s_" + style.ToString())) as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                            this.Array_Storyboard[0].Begin();
                        break;
                    case EnumStyle.JCORSAIR_ColorPulse:
                        this.path_for_Andy.Visibility = Visibility.Hidden;
                        this.ColorPulse_x1.Visibility = Visibility.Visible;
                        this.Array_Storyboard[0] = this.TryFindResource((object)(str + "s_" + style.ToString())) as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                            this.Array_Storyboard[0].Begin();
                        break;
                    case EnumStyle.JCORSAIR_ColorShift:
                        this.path_for_Andy.Visibility = Visibility.Hidden;
                        this.ColorShift_x1.Visibility = Visibility.Visible;
                        this.Array_Storyboard[0] = this.TryFindResource((object)(str + "s_" + style.ToString())) as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                            this.Array_Storyboard[0].Begin();
                        break;
                    case EnumStyle.JCORSAIR_ColorWave:
                        this.path_for_Andy.Visibility = Visibility.Hidden;
                        this.ColorWave_x1.Visibility = Visibility.Visible;
                        this.Array_Storyboard[0] = this.TryFindResource((object)(str + "s_" + style.ToString())) as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                            this.Array_Storyboard[0].Begin();
                        break;
                    case EnumStyle.JCORSAIR_RainbowWave:
                        this.path_for_Andy.Visibility = Visibility.Hidden;
                        this.RainbowWave_x1.Visibility = Visibility.Visible;
                        this.Array_Storyboard[0] = this.TryFindResource((object)(str + "s_" + style.ToString())) as Storyboard;
                        if (this.Array_Storyboard[0] != null)
                            this.Array_Storyboard[0].Begin();
                        break;
                    case EnumStyle.JCORSAIR_Visor:
                        this.path_for_Andy.Visibility = Visibility.Hidden;
                        this.Visor_x1.Visibility = Visibility.Visible;
                        this.Array_Storyboard[0] = this.TryFindResource((object)(str + "s_" + style.ToString())) as Storyboard;
                        if (this.Array_Storyboard[0] == null)
                            break;
                        this.Array_Storyboard[0].Begin();
                        break;
                }
            }
        }

    }
}
