/*
 * Drives the effect preview for a memory-module panel, using a BasicStyle shape for static,
 * breathing and flashing modes and an Animation layer whose storyboards carry the moving ones.
 * SetStyleEffect stops the storyboard kept from the previous call, hides the layer, tags
 * BasicStyle "Stop" and blocks for SleepTime milliseconds. It then either styles BasicStyle or
 * shows the layer and starts a storyboard.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace UC_Mystic_Light.Animation_3rd
{
    public partial class UC_Panel_DRAM_Fury : UserControl
    {
        private Style StyleResource;

        /// <summary>
        /// Holds the storyboard this control started last, so the next call can stop it before
        /// starting another.
        /// </summary>
        System.Windows.Media.Animation.Storyboard[] Array_Storyboard = new System.Windows.Media.Animation.Storyboard[1];     
        private int SleepTime = 10;

        public UC_Panel_DRAM_Fury() {
            InitializeComponent();
        }

        /// <summary>
        /// In_ColorValue must hold at least three bytes, read as red, green and blue; all-zero
        /// gives a transparent brush through alpha 0.
        /// </summary>
        public void SetStyleEffect(string MainDevice, EnumStyle style, byte[] In_ColorValue)
        {  
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null)
                {
                    Array_Storyboard[i].Stop();
                }
            }

            byte A = 255;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                A = 0;
            }

            Animation.Visibility = System.Windows.Visibility.Hidden;
            BasicStyle.Tag = "Stop";
            System.Threading.Thread.Sleep(SleepTime);

            string Style_Prefix = "Animation";
            switch (style)
            {
                case EnumStyle.Off:
                case EnumStyle.NoAnimation:
                case EnumStyle.Breathing:
                case EnumStyle.Flashing:
                case EnumStyle.Doubleflashing:
                    // The style key is "Animation_" plus the enum name, e.g. "Animation_Flashing";
                    // if it is absent, only the fill changes and the tag stays "Stop".
                    StyleResource = TryFindResource($"{Style_Prefix}_{style}") as Style;
                    BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));                    
                    if (StyleResource != null)
                    {
                        BasicStyle.Style = StyleResource;
                        BasicStyle.Tag = "Start";
                    }
                    break;

                // Meteor and Marquee differ only in which shape is tinted; both start
                // "Animations_" plus the enum name, e.g. "Animations_Marquee".
                case EnumStyle.Meteor:
                    Meteor.Fill = new SolidColorBrush(Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Animation.Visibility = System.Windows.Visibility.Visible;
                    Array_Storyboard[0] = TryFindResource($"{Style_Prefix}s_{style}") as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    break;

                case EnumStyle.Marquee:
                    Marquee.Fill = new SolidColorBrush(Color.FromArgb(A, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Animation.Visibility = System.Windows.Visibility.Visible;
                    Array_Storyboard[0] = TryFindResource($"{Style_Prefix}s_{style}") as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    break;

                // Remaining styles start their storyboard with no recoloring, so the shapes keep
                // the colors they had from XAML or an earlier call.
                default:
                    Animation.Visibility = System.Windows.Visibility.Visible;
                    Array_Storyboard[0] = TryFindResource($"{Style_Prefix}s_{style}") as System.Windows.Media.Animation.Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                    break;
            }
        }
    }
}
