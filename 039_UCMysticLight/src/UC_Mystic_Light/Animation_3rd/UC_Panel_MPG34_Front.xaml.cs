/*
 * Shows a lighting effect either on the single shape All, which takes a named Style for static,
 * breathing and flashing effects, or on the Animation layer, which runs a Storyboard looked up
 * from resources. Each SetStyleEffect call stops the storyboard kept from the previous call,
 * resets both layers, then picks resources by name built from the enum value.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UC_Panel_MPG34_Front : UserControl
    {
        Style StyleResource;
        /// <summary>
        /// Keeps the storyboard started by the last call so that the next call can stop it before
        /// it starts another.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[1];

        const int EroorToleranceTime = 10;
        int SleepTime = EroorToleranceTime;

        public UC_Panel_MPG34_Front()
        {
            InitializeComponent();
        }

        public void SetStyleEffect(string MainDevice, EnumStyle style, Byte[] In_ColorValue, bool bRainbowMode = false)
        {
            int i;
            byte LED_on_off = 255;
            string temp_Name_Front = "Animation";

            for (i = 0; i < Array_Storyboard.Length; i++)
            {
                if (null != Array_Storyboard[i])
                {
                    Array_Storyboard[i].Stop();
                }
            }

            // In_ColorValue must hold at least three bytes. All-zero RGB gives alpha 0, so the
            // fill is fully transparent; any nonzero channel keeps alpha 255.
            if (In_ColorValue[0].Equals(0) && In_ColorValue[1].Equals(0) && In_ColorValue[2].Equals(0))
            {
                LED_on_off = 0;
            }

            Animation.Visibility = Visibility.Hidden;
            this.All.Visibility = Visibility.Visible;
            // The Tag stays "Stop" unless a matching style resource is found below.
            this.All.Tag = "Stop";

            // Blocks the calling thread for SleepTime milliseconds (10) after the reset.
            System.Threading.Thread.Sleep(SleepTime);

            switch (style)
            {
                case EnumStyle.Off:
                case EnumStyle.NoAnimation:
                case EnumStyle.Breathing:
                case EnumStyle.Flashing:
                case EnumStyle.Doubleflashing:
                    // Key is "Animation_" plus the enum name, e.g. "Animation_Breathing". If it is
                    // missing, the new fill is still applied but the style is not.
                    StyleResource = this.TryFindResource(temp_Name_Front + "_" + style.ToString()) as Style;
                    this.All.Fill = new SolidColorBrush(Color.FromArgb(LED_on_off, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    if (null != StyleResource)
                    {
                        this.All.Style = StyleResource;
                        this.All.Tag = "Start";
                    }
                    break;
               
                case EnumStyle.Meteor:
                    Animation.Visibility = Visibility.Visible;
                    this.All.Visibility = Visibility.Hidden;
                    this.Meteor.Fill = new SolidColorBrush(Color.FromArgb(LED_on_off, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    // Storyboard keys use the "Animations_" prefix, e.g. "Animations_Meteor". Only
                    // this branch colors a shape; the default branch applies no color.
                    Array_Storyboard[0] = this.TryFindResource(temp_Name_Front + "s_" + style.ToString()) as Storyboard;
                    if (null != Array_Storyboard[0])
                    {
                        Array_Storyboard[0].Begin();
                    }
                    break;
                default:
                    Animation.Visibility = Visibility.Visible;
                    this.All.Visibility = Visibility.Hidden;
                    Array_Storyboard[0] = this.TryFindResource(temp_Name_Front + "s_" + style.ToString()) as Storyboard;
                    if (null != Array_Storyboard[0])
                    {
                        Array_Storyboard[0].Begin();
                    }
                    break;
            }
        }
    }
}
