/*
 * Drives a preview panel that mimics a lighting effect over a device picture. The constructor
 * loads the picture from a fixed folder under the 32-bit Program Files folder, and SetStyleEffect
 * switches what the panel shows for a chosen style. Each SetStyleEffect call first stops the
 * storyboard left in the single-slot Array_Storyboard and hides the steady layer and the reactive
 * hint elements. Then, per style, it paints shape fills from the first three bytes of the color
 * array, looks up a named storyboard resource and begins it, or both. For Wave and Radar the
 * direction is read from Multimedia.VERSA300Elite_Direction rather than from a parameter, so that
 * value must be set before the call.
 */
using static UC_Mystic_Light.DataCenter;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_VERSA300Elite.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_VERSA300Elite : UserControl
    {
        /// <summary>
        /// Holds the one storyboard started by the latest SetStyleEffect call; only index 0 is ever
        /// written, and it may be null (nothing started yet, or the resource lookup failed) or hold
        /// a storyboard that was already stopped.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[1];

        public UC_Panel_VERSA300Elite()
        {
            this.InitializeComponent();

            try
            {
                System.Windows.Media.Imaging.BitmapImage bi3 = new System.Windows.Media.Imaging.BitmapImage();
                bi3.BeginInit();
                // OnLoad has the decoder read the whole file into memory by EndInit, so the image
                // file is not kept open after construction.
                bi3.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                // If the file is missing, the failure surfaces at EndInit and is caught below, so
                // construction still completes.
                bi3.UriSource = new System.Uri(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\Mystic Light\\Images\\MiddleZone\\Style_Button_Mouse", "VERSA300Elite.png"));
                bi3.EndInit();
                VERSA300Elite_Image.Source = bi3;
            }
            catch (Exception ex)
            {
                // A load failure is only logged, and the image keeps whatever source the XAML gave
                // it. The message joins the current frame's source file name (null without
                // symbols, which concatenates as empty), the method name (".ctor" for a
                // constructor) and the full exception text.
                Log_Writer.WriteErrLog(System.IO.Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " Error : " + ex.ToString());
            }
        }

        /// <summary>
        /// Switches the preview to one effect. In_ColorValue is read as red, green and blue at
        /// indexes 0 to 2, so Steady, NoAnimation, Breath, and non-rainbow Reactive and Radar need
        /// at least three bytes or an IndexOutOfRangeException is thrown; the other styles never
        /// read it. For example, Steady with {255, 0, 0} paints the three steady shapes opaque red
        /// and shows the steady layer. MainDevice is not read here.
        /// </summary>
        public void SetStyleEffect(string MainDevice, EnumStyle style, Byte[] In_ColorValue, bool bRainbowMode = false)
        {
            // An alpha of 0xff makes every brush built in this method fully opaque.
            byte RAlpha = 0xff;

            //Stop animations
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                // Stopping before any new Begin keeps two storyboards from running on the panel at
                // once; the null check covers the first call, before the slot is filled, and a
                // lookup that found no resource.
                if (Array_Storyboard[i] != null)
                {
                    Array_Storyboard[i].Stop();
                }
            }

            // Resets to a blank state; each case below makes visible only what its effect uses, so
            // a style that sets nothing leaves no layer shown.
            Steady.Visibility = Visibility.Hidden;
            textBlock.Visibility = Visibility.Hidden;
            mouse_click.Visibility = Visibility.Hidden;

            switch (style)
            {
                case EnumStyle.Off:
                    // Off paints the steady shapes black and shows them, rather than hiding
                    // everything.
                    Steady_right.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(RAlpha, 0, 0, 0));
                    Steady_dragon.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(RAlpha, 0, 0, 0));
                    Steady_left.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(RAlpha, 0, 0, 0));

                    Steady.Visibility = Visibility.Visible;
                    textBlock.Visibility = Visibility.Hidden;
                    mouse_click.Visibility = Visibility.Hidden;
                    break;
                // NoAnimation falls through to Steady, so both show a fixed color with no
                // storyboard.
                case EnumStyle.NoAnimation:
                case EnumStyle.Steady:
                    Steady_right.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(RAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Steady_dragon.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(RAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Steady_left.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(RAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                    Steady.Visibility = Visibility.Visible;
                    break;
                case EnumStyle.Breath:
                    // Only the Breath_* fills take the caller's color; how they change over time
                    // is left to the Animation_Breath resource.
                    Breath_right.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(RAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Breath_dragon.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(RAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Breath_left.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(RAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                    // TryFindResource returns null instead of throwing when the key is missing, so
                    // an absent resource leaves the panel without animation and stores null in the
                    // slot.
                    Array_Storyboard[0] = this.TryFindResource("Animation_Breath") as Storyboard;
                    if (Array_Storyboard[0] != null)
                        Array_Storyboard[0].Begin();
                    break;
                case EnumStyle.ColorCycle:
                    // ColorCycle, Wave and Dance take no color from the caller; any colors they
                    // show come from the storyboard resources.
                    Array_Storyboard[0] = this.TryFindResource("Animation_ColorCycle") as Storyboard;
                    if (Array_Storyboard[0] != null)
                        Array_Storyboard[0].Begin();
                    break;
                case EnumStyle.Wave:
                    // Wave maps direction 0 to 3 onto four storyboards; any other value hits
                    // default and starts nothing, leaving the already stopped storyboard in the
                    // slot.
                    switch (Multimedia.VERSA300Elite_Direction)
                    {
                        default:
                            break;
                        case 0:
                            Array_Storyboard[0] = this.TryFindResource("Animation_Wave_LtoR") as Storyboard;
                            if (Array_Storyboard[0] != null)
                                Array_Storyboard[0].Begin();
                            break;
                        case 1:
                            Array_Storyboard[0] = this.TryFindResource("Animation_Wave_RtoL") as Storyboard;
                            if (Array_Storyboard[0] != null)
                                Array_Storyboard[0].Begin();
                            break;
                        case 2:
                            Array_Storyboard[0] = this.TryFindResource("Animation_Wave_TtoB") as Storyboard;
                            if (Array_Storyboard[0] != null)
                                Array_Storyboard[0].Begin();
                            break;
                        case 3:
                            Array_Storyboard[0] = this.TryFindResource("Animation_Wave_BtoT") as Storyboard;
                            if (Array_Storyboard[0] != null)
                                Array_Storyboard[0].Begin();
                            break;
                    }
                    break;
                case EnumStyle.Reactive:
                    // Reactive reveals the text and mouse-click elements that every call hides at
                    // the start.
                    textBlock.Visibility = Visibility.Visible;
                    mouse_click.Visibility = Visibility.Visible;

                    // In rainbow mode the color bytes are ignored and a separate storyboard is
                    // started.
                    if (bRainbowMode)
                    {
                        Array_Storyboard[0] = this.TryFindResource("Animation_Reactive_R") as Storyboard;
                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                    }
                    else
                    {
                        Reactive.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(RAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Array_Storyboard[0] = this.TryFindResource("Animation_Reactive") as Storyboard;
                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                    }

                    break;
                case EnumStyle.Dance:
                    Array_Storyboard[0] = this.TryFindResource("Animation_Dance") as Storyboard;
                    if (Array_Storyboard[0] != null)
                        Array_Storyboard[0].Begin();
                    break;
                case EnumStyle.Radar:

                    if (bRainbowMode)
                    {
                        // Radar accepts direction 0 to 4, numbered differently from Wave: here 0
                        // starts a right-to-left storyboard and 1 a left-to-right one, 2 selects
                        // the two-way variant, and other values start nothing.
                        switch (Multimedia.VERSA300Elite_Direction)
                        {
                            default:
                                break;
                            case 0:
                                Array_Storyboard[0] = this.TryFindResource("Animation_Radar_Rainbow_RtoL") as Storyboard;
                                if (Array_Storyboard[0] != null)
                                    Array_Storyboard[0].Begin();
                                break;
                            case 1:
                                Array_Storyboard[0] = this.TryFindResource("Animation_Radar_Rainbow_LtoR") as Storyboard;
                                if (Array_Storyboard[0] != null)
                                    Array_Storyboard[0].Begin();
                                break;
                            case 2:
                                Array_Storyboard[0] = this.TryFindResource("Animation_Radar_Rainbow_LR_RL") as Storyboard;
                                if (Array_Storyboard[0] != null)
                                    Array_Storyboard[0].Begin();
                                break;
                            case 3:
                                Array_Storyboard[0] = this.TryFindResource("Animation_Radar_Rainbow_TtoB") as Storyboard;
                                if (Array_Storyboard[0] != null)
                                    Array_Storyboard[0].Begin();
                                break;
                            case 4:
                                Array_Storyboard[0] = this.TryFindResource("Animation_Radar_Rainbow_BtoT") as Storyboard;
                                if (Array_Storyboard[0] != null)
                                    Array_Storyboard[0].Begin();
                                break;
                        }
                    }
                    else
                    {
                        // All three radar shapes take the color whichever direction's storyboard
                        // starts below.
                        Radar.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(RAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Radar_LR_RL.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(RAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Radar_TB.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(RAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                        switch (Multimedia.VERSA300Elite_Direction)
                        {
                            default:
                                break;
                            case 0:
                                Array_Storyboard[0] = this.TryFindResource("Animation_Radar_RtoL") as Storyboard;
                                if (Array_Storyboard[0] != null)
                                    Array_Storyboard[0].Begin();
                                break;
                            case 1:
                                Array_Storyboard[0] = this.TryFindResource("Animation_Radar_LtoR") as Storyboard;
                                if (Array_Storyboard[0] != null)
                                    Array_Storyboard[0].Begin();
                                break;
                            case 2:
                                Array_Storyboard[0] = this.TryFindResource("Animation_Radar_LR-RL") as Storyboard;
                                if (Array_Storyboard[0] != null)
                                    Array_Storyboard[0].Begin();
                                break;
                            case 3:
                                Array_Storyboard[0] = this.TryFindResource("Animation_Radar_TtoB") as Storyboard;
                                if (Array_Storyboard[0] != null)
                                    Array_Storyboard[0].Begin();
                                break;
                            case 4:
                                Array_Storyboard[0] = this.TryFindResource("Animation_Radar_BtoT") as Storyboard;
                                if (Array_Storyboard[0] != null)
                                    Array_Storyboard[0].Begin();
                                break;
                        }
                    }

                    break;
                // Horizon only stops the previous animation and leaves every layer hidden.
                case EnumStyle.Horizon:
                    break;
            }
        }
    }
}
