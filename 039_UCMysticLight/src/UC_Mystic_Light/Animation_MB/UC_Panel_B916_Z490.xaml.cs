/*
 * Drives a board preview panel: SetStyleEffect turns a style index into a resource name, colours
 * the panel's shapes, and then either applies a named Style to the three basic shapes or starts a
 * named Storyboard on one of the animation shape groups. Names beginning with "Animations" take
 * the storyboard path; all other names take the style path. The running storyboard is kept in a
 * one-slot array so that the next call can stop it first. Short sleeps block the calling thread
 * between steps, and every step touches WPF elements, so calls must come from the UI thread.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using System.Windows.Media;
using System.Threading;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_B916_Z490.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_B916_Z490 : UserControl
    {
        /// <summary>
        /// Holds the Style found by the most recent style-path lookup, or null when that name has
        /// no Style resource; each such call overwrites it.
        /// </summary>
        private Style StyleResource = null;
        /// <summary>
        /// A single slot, indexed by area. Only area 0 ever indexes it, because SetStyleEffect
        /// returns at once for any area above 0.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[1];
        private int SleepTime = 10;//單位毫秒  Style_xx屬性建立後，Effect或Storyboard套用需要此延遲才會成功
        /// <summary>
        /// Indexed by In_StyleIndex, so only 0 to 16 are valid. Several indices share a name (12,
        /// 13 and 15 give "Animation_MusicPOP"; 14 and 16 give "Animation_Music"), so those indices
        /// behave identically.
        /// </summary>
        string[] ItemStylesName = new string[] {
                "Animation_Off", "Animation_NoAnimation", "Animation_Breathing", "Animation_Flashing", "Animation_Doubleflashing", "Animation_Random", "Animations_JCORSAIR_Visor",
               "Animations_Stack", "Animation_CPUTemp", "Animations_Meteor", "Animations_Lighting", "Animations_Rainbow", "Animation_MusicPOP",
                "Animation_MusicPOP", "Animation_Music", "Animation_MusicPOP", "Animation_Music",
            };

        public UC_Panel_B916_Z490()
        {
            InitializeComponent();
        }

        /// <summary>
        /// In_AllArea is not read. In_ColorValue must hold at least three bytes, used as red, green
        /// and blue.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // Only area 0 and negative areas go past this check, which also keeps every
            // Array_Storyboard index in range.
            if (In_Area > 0)
            {
                return;
            }
            // Only pure black becomes fully transparent; any other colour, even {0, 0, 1}, is
            // drawn fully opaque.
            byte ColorAlpha = 0xFF;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)//黑色不需要顯示的值
            {
                ColorAlpha = 0x00;
            }

            // Every call starts from the same state: basic shapes shown and both animation groups
            // hidden. Each path then changes only what it needs.
            this.FAN1_BasicStyle.Visibility = System.Windows.Visibility.Visible;
            this.FAN2_BasicStyle.Visibility = System.Windows.Visibility.Visible;
            this.LED_BasicStyle.Visibility = System.Windows.Visibility.Visible;

            this.AnimationR1.Visibility = System.Windows.Visibility.Hidden;
            this.AnimationR2.Visibility = System.Windows.Visibility.Hidden;
            AnimationC1.Visibility = System.Windows.Visibility.Hidden;
            AnimationC2.Visibility = System.Windows.Visibility.Hidden;

            // IndexOf returning 0 means the name starts with "Animations". For example, index 7
            // "Animations_Stack" matches, while index 2 "Animation_Breathing" does not, because
            // the character after "Animation" there is '_' rather than 's'.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                Thread.Sleep(SleepTime);

                // Of the storyboard names, only Stack and Meteor take their colour from
                // In_ColorValue. Rainbow, Lighting and Visor are left with whatever colours their
                // shapes already have.
                if (!ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow") && !ItemStylesName[In_StyleIndex].Equals("Animations_Lighting") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Visor"))
                {
                    switch (ItemStylesName[In_StyleIndex])
                    {
                        case "Animations_Stack":

                            // Stack recolours the L2_1 to L2_16 shapes, the L3 shapes and
                            // L1_Stack, giving each shape its own new brush of the same colour.
                            this.L2_1.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.L2_2.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.L2_3.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.L2_4.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.L2_5.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.L2_6.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.L2_7.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.L2_8.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.L2_9.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.L2_10.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.L2_11.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.L2_12.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.L2_13.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.L2_14.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.L2_15.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.L2_16.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            this.L3_1_1.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.L3_1_2.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.L3_2_1.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.L3_2_2.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.L3_3.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.L3_4.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.L3_5.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.L3_6.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            this.L1_Stack.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_Meteor":

                            // Meteor recolours its own shape set, Meteor_L2_1, the Meteor_L3
                            // shapes and L1_Meteor, so the Stack shapes keep their earlier colour.
                            this.Meteor_L2_1.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            this.Meteor_L3_1_1.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Meteor_L3_1_2.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Meteor_L3_2_1.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Meteor_L3_2_2.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Meteor_L3_3.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Meteor_L3_4.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Meteor_L3_5.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Meteor_L3_6.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            this.L1_Meteor.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                    }
                }

                if (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting"))
                {
                    // The Lighting storyboard is looked up per area, for example
                    // "Animations_Lighting_0" for area 0. This branch returns before the stop,
                    // hide and show steps below. The storyboard already in its slot is stopped
                    // first, and the basic shapes stay visible.
                    if (In_Area < 0)
                    {
                        // After the early return for areas above 0, only area 0 gets past this
                        // check to index the slot.
                        return;
                    }
                    if (Array_Storyboard[In_Area] != null)
                    {
                        Array_Storyboard[In_Area].Stop();
                    }
                    // If no resource with that suffixed name is a Storyboard, the slot becomes
                    // null and nothing is started.
                    Array_Storyboard[In_Area] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + In_Area.ToString()) as Storyboard;
                    if (Array_Storyboard[In_Area] != null)
                    {
                        // 開始動畫
                        Array_Storyboard[In_Area].Begin();
                    }
                    return;
                }
                else
                {
                    // Every slot is stopped before the switch, so an earlier storyboard does not
                    // keep animating alongside the new one.
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                        {
                            Array_Storyboard[i].Stop();
                        }
                    }

                    Thread.Sleep(SleepTime);

                    // The basic shapes are hidden here, so only the animation group chosen below
                    // stays on screen.
                    FAN1_BasicStyle.Visibility = System.Windows.Visibility.Hidden;
                    FAN2_BasicStyle.Visibility = System.Windows.Visibility.Hidden;
                    LED_BasicStyle.Visibility = System.Windows.Visibility.Hidden;

                    // Stack and Meteor reveal the AnimationC1/C2 pair, while Visor and Rainbow
                    // reveal the AnimationR1/R2 pair. For example, index 11 "Animations_Rainbow"
                    // shows R1 and R2 and then starts the storyboard named "Animations_Rainbow".
                    switch (ItemStylesName[In_StyleIndex])
                    {
                        case "Animations_Stack":
                        case "Animations_Meteor":
                            AnimationC1.Visibility = System.Windows.Visibility.Visible;
                            AnimationC2.Visibility = System.Windows.Visibility.Visible;
                            break;
                        case "Animations_JCORSAIR_Visor":
                        case "Animations_Rainbow":
                            AnimationR1.Visibility = System.Windows.Visibility.Visible;
                            AnimationR2.Visibility = System.Windows.Visibility.Visible;
                            break;
                    }

                    // 開始動畫 
                    Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                    // The lookup above overwrites slot 0 whether or not it succeeds. If no
                    // Storyboard is found, the earlier one is already stopped and the revealed
                    // group stays still.
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                }
            }
            else
            {
                // The lookup runs even for a negative area, but only area 0 goes on to use the
                // result.
                StyleResource = (TryFindResource(ItemStylesName[In_StyleIndex]) as Style);

                // Because areas above 0 returned earlier, this condition holds only for area 0.
                if (In_Area > -1)
                {
                    // Any storyboard still in the slot is stopped, so it does not keep running
                    // behind the basic shapes that this path shows.
                    if (Array_Storyboard[In_Area] != null)
                    {
                        Array_Storyboard[In_Area].Stop();
                    }

                    // The basic shapes are filled with the chosen colour even when no Style
                    // resource exists for the name, so a missing style still leaves a coloured
                    // static panel.
                    this.FAN1_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.FAN2_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.LED_BasicStyle.Fill = new SolidColorBrush(Color.FromArgb(ColorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                    if (StyleResource != null)
                    {
                        // Tag is set to "Stop" before the style swap and to "Start" after it, with
                        // the delay in between. This way the Tag value changes across the swap
                        // even when the same Style is applied again.
                        this.FAN1_BasicStyle.Tag = "Stop";
                        this.FAN2_BasicStyle.Tag = "Stop";
                        this.LED_BasicStyle.Tag = "Stop";
                        Thread.Sleep(SleepTime);

                        this.FAN1_BasicStyle.Style = StyleResource;
                        this.FAN2_BasicStyle.Style = StyleResource;
                        this.LED_BasicStyle.Style = StyleResource;

                        this.FAN1_BasicStyle.Tag = "Start";
                        this.FAN2_BasicStyle.Tag = "Start";
                        this.LED_BasicStyle.Tag = "Start";
                    }
                }

            }
        }

    }
}
