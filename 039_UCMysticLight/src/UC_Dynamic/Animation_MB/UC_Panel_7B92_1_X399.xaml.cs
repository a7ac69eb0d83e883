/*
 * Runs a panel of seven selectable areas, each a radio button paired with a highlight rectangle,
 * and paints the area shapes for a chosen lighting effect. Radio mouse and check events store an
 * area index in shared MainData fields and call host-supplied callbacks. SetMouseEnterStyle,
 * SetMouseLeaveStyle and SetCheckedStyle read those same fields back to set rectangle opacity and
 * radio state. SetStyleEffect takes an area, a style index into ItemStylesName and an RGB triple.
 * It then either starts storyboards, for names beginning "Animations", or applies a Style to the
 * area paths, for the other names. The Animations flag and the five-slot storyboard array carry
 * state between calls, so each new effect first stops or resets what the previous one left
 * running.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Threading;

namespace UC_Dynamic.Animation_MB
{
    /// <summary>
    /// UC_Panel_7B92_1_X399.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7B92_1_X399 : UserControl
    {
        /// <summary>
        /// Set to true when a single-storyboard effect or a music style starts. While it is true,
        /// the next SetStyleEffect call first stops all storyboards and resets every path to an
        /// opaque red fill with the Animation_NoAnimation style before applying anything new.
        /// </summary>
        private bool Animations = false;
        /// <summary>
        /// One storyboard slot per area 0 to 4. Per-area effects fill the slot that matches the
        /// area, all-area effects fill all five, and effects started by bare name use slot 0 only.
        /// Old entries stay in their slots and are only stopped.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[5];
        /// <summary>
        /// The Style looked up by the last call that reached the style route. It is reassigned on
        /// every such call and is null when the key names no Style.
        /// </summary>
        private Style StyleResource;
        /// <summary>
        /// Highlight rectangles, kept in the same order as listRadio, so index i in both lists
        /// refers to the same area.
        /// </summary>
        private List<Rectangle> listRest = new List<Rectangle>();
        private List<RadioButton> listRadio = new List<RadioButton>();
        /// <summary>
        /// The three callbacks are invoked from the radio event handlers with no null check, so the
        /// host must assign them before the panel receives input. Their return values are ignored.
        /// </summary>
        private Func<object> mouse_enter_Callback;
        private Func<object> mouse_leave_Callback;
        private Func<object> checked_Callback;
        /// <summary>
        /// Milliseconds to pause between stopping paths and giving them new content. The pause
        /// blocks the calling thread.
        /// </summary>
        private int SleepTime = 10;
        
        /// <summary>
        /// Indexed by In_StyleIndex, with 28 entries, so valid indices run from 0 to 27. Several
        /// names repeat (MusicPOP at 11, 12 and 14, Music at 13 and 15, ColorRing at 1 and 27), so
        /// different indices can select the same resource.
        /// </summary>
        private string[] ItemStylesName = new string[]
        {
            "Animation_Off", "Animations_ColorRing", "Animations_Meteor", "Animations_Stack", "Animation_Breathing",
            "Animation_Flashing",  "Animation_Doubleflashing", "Animation_NoAnimation", "Animations_Lighting", "Animation_CPUTemp", "Animation_Random",
            "Animation_MusicPOP", "Animation_MusicPOP", "Animation_Music", "Animation_MusicPOP", "Animation_Music",
            "Animations_Planetary", "Animations_DoubleMeteor", "Animations_Energy",
            "Animations_JCORSAIR_Blink","Animations_JCORSAIR_Clock","Animations_JCORSAIR_ColorPulse",
            "Animations_JCORSAIR_ColorShift","Animations_JCORSAIR_ColorWave","Animations_JCORSAIR_Marquee",
            "Animations_JCORSAIR_RainbowWave","Animations_JCORSAIR_Visor","Animations_ColorRing"
        };
        
        public UC_Panel_7B92_1_X399()
        {
            // InitializeComponent must run first, because it creates the named rectangles and
            // radio buttons that are added below.
            InitializeComponent();
            // The rectangle order must match the radio order below. Index 6 is shared by every
            // area index from 6 to 9 in the style methods.
            listRest.Add(Rect1);
            listRest.Add(Rect2);
            listRest.Add(Rect3);
            listRest.Add(Rect4);
            listRest.Add(Rect5);
            listRest.Add(Rect6);
            listRest.Add(Rect7);

            listRadio.Add(BOTTOMRIGHT);
            listRadio.Add(PCH);
            listRadio.Add(IOCover);
            listRadio.Add(JRGB1);
            listRadio.Add(JRGB2);
            listRadio.Add(JRAINBOW);
            listRadio.Add(JCORSAIR_STRIP);
            // The Tag holds the list index as text, so the mouse handlers can recover it with
            // Convert.ToInt32. For example, the third radio, IOCover, gets "2".
            for (int i = 0; i < listRadio.Count; i++)
            {
                listRadio[i].Tag = i.ToString();
                listRadio[i].MouseEnter += UC_Panel_7B92_1_X399_MouseEnter;
                listRadio[i].MouseLeave += UC_Panel_7B92_1_X399_MouseLeave;
                listRadio[i].Checked += UC_Panel_7B92_1_X399_Checked;
            }
        }

        private void UC_Panel_7B92_1_X399_Checked(object sender, RoutedEventArgs e)
        {
            // Maps the radio's name to an area index from 0 to 6, in the order the radios were
            // added in the constructor. It stores that index in MainData for the host and then
            // calls the host's callback.
            switch ((sender as RadioButton).Name)
            {
                case "BOTTOMRIGHT":
                    MainData.iCheckedCallBackIndex = 0;
                    CheckedCallback();
                    break;
                case "PCH":
                    MainData.iCheckedCallBackIndex = 1;
                    CheckedCallback();
                    break;
                case "IOCover":
                    MainData.iCheckedCallBackIndex = 2;
                    CheckedCallback();
                    break;
                case "JRGB1":
                    MainData.iCheckedCallBackIndex = 3;
                    CheckedCallback();
                    break;
                case "JRGB2":
                    MainData.iCheckedCallBackIndex = 4;
                    CheckedCallback();
                    break;
                case "JRAINBOW":
                    MainData.iCheckedCallBackIndex = 5;
                    CheckedCallback();
                    break;
                // SetCheckedStyle checks this radio for any index from 6 to 9, and doing so raises
                // Checked again. The guard below keeps the host's index 7 to 9 in that case.
                case "JCORSAIR_STRIP":
                    // If the current index is 7 to 9, selecting the strip does not overwrite it
                    // and the host is not told.
                    if (MainData.iCheckedCallBackIndex > 6 && MainData.iCheckedCallBackIndex <= 9)
                    {
                        break;
                    }
                    MainData.iCheckedCallBackIndex = 6;
                    CheckedCallback();
                    break;
                // Any other sender name sets index 6 without calling the host.
                default:
                    MainData.iCheckedCallBackIndex = 6;
                    break;
            }
        }

        /// <summary>
        /// Records which radio the pointer left, read from its Tag, and calls the host.
        /// SetMouseLeaveStyle reads the same MainData field.
        /// </summary>
        private void UC_Panel_7B92_1_X399_MouseLeave(object sender, MouseEventArgs e)
        {
            MainData.iLeaveCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            MouseLeaveCallback();
        }

        /// <summary>
        /// Records which radio the pointer entered, read from its Tag, and calls the host.
        /// SetMouseEnterStyle reads the same MainData field.
        /// </summary>
        private void UC_Panel_7B92_1_X399_MouseEnter(object sender, MouseEventArgs e)
        {
            MainData.iEnterCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            MouseEnterCallback();
        }

        /// <summary>
        /// Highlights the hovered area's rectangle at opacity 0.2, using
        /// MainData.iEnterCallBackIndex. Indices above 9 are ignored, and 6 to 9 all map to
        /// rectangle 6. For example, index 8 changes Rect7 and index 3 changes Rect4. The index
        /// must not be negative.
        /// </summary>
        public void SetMouseEnterStyle()
        {
            if (MainData.iEnterCallBackIndex > 9)
            {
                return;
            }
            if (MainData.iEnterCallBackIndex >= 6)
            {
                listRest[6].Opacity = 0.2;
            }
            else
            {
                listRest[MainData.iEnterCallBackIndex].Opacity = 0.2;
            }
        }

        /// <summary>
        /// Restores the rectangle after hover: opacity 0.1 if its radio is checked, otherwise 0.0,
        /// so a checked area keeps a faint mark. It uses the same index mapping as
        /// SetMouseEnterStyle. For index 7, radio 6 decides the value and rectangle 6 changes.
        /// </summary>
        public void SetMouseLeaveStyle()
        {
            if (MainData.iLeaveCallBackIndex > 9)
            {
                return;
            }
            if (MainData.iLeaveCallBackIndex >= 6)
            {
                if (listRadio[6].IsChecked.Value)
                {
                    listRest[6].Opacity = 0.1;
                }
                else
                {
                    listRest[6].Opacity = 0.0;
                }
            }
            else if (listRadio[MainData.iLeaveCallBackIndex].IsChecked.Value)
            {
                listRest[MainData.iLeaveCallBackIndex].Opacity = 0.1;
            }
            else
            {
                listRest[MainData.iLeaveCallBackIndex].Opacity = 0.0;
            }
        }

        /// <summary>
        /// Checks the radio for MainData.iCheckedCallBackIndex and clears every rectangle; for an
        /// index above 9 it unchecks everything instead. Checking a radio that was unchecked raises
        /// Checked, which runs the handler and calls CheckedCallback again. A host that calls this
        /// from that callback can therefore see a second call.
        /// </summary>
        public void SetCheckedStyle()
        {
            if (MainData.iCheckedCallBackIndex > 9)
            {
                ClearAllRect();
                return;
            }
            if (MainData.iCheckedCallBackIndex >= 6)
            {
                listRadio[6].IsChecked = true;
            }
            else
            {
                listRadio[MainData.iCheckedCallBackIndex].IsChecked = true;
            }
            // The rectangles are zeroed after the radio is checked, so any hover mark at 0.2 or
            // 0.1 is gone once a selection is made.
            foreach (Rectangle item in listRest)
            {
                item.Opacity = 0.0;
            }
        }

        public Func<object> MouseEnterCallback
        {
            get
            {
                return mouse_enter_Callback;
            }
            set
            {
                mouse_enter_Callback = value;
            }
        }

        public Func<object> MouseLeaveCallback
        {
            get
            {
                return mouse_leave_Callback;
            }
            set
            {
                mouse_leave_Callback = value;
            }
        }

        public Func<object> CheckedCallback
        {
            get
            {
                return checked_Callback;
            }
            set
            {
                checked_Callback = value;
            }
        }
       
        /// <summary>
        /// Zeros every rectangle and unchecks every radio. Unchecking raises Unchecked rather than
        /// Checked, so this does not re-enter the Checked handler or call the host.
        /// </summary>
        public void ClearAllRect()
        {
            foreach (Rectangle item in listRest)
            {
                item.Opacity = 0.0;
            }
            foreach (RadioButton item2 in listRadio)
            {
                item2.IsChecked = false;
            }
        }

        /// <summary>
        /// Applies effect In_StyleIndex to one area, or to every area when In_AllArea is true. Area
        /// 0 is bottom-right, 1 is PCH, 2 is the three IO cover paths, 3 is JRGB1 and 4 is JRGB2.
        /// The colour comes from the first three bytes of In_ColorValue, read as red, green and
        /// blue. It must run on the thread that owns the panel, since it sets element properties,
        /// and it sleeps that thread for SleepTime at several steps.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // Area 8 with style 14 (Animation_MusicPOP) is remapped to style 27
            // (Animations_ColorRing), so that combination takes the storyboard route instead of
            // the music style.
            if (In_Area == 8 && In_StyleIndex == 14)
            {
                In_StyleIndex = 27;
            }
            // Only areas 0 to 4 have a storyboard slot and a set of paths. A larger area goes on
            // only with style 27, which starts its storyboard in slot 0 and does not index the
            // array by area.
            if (In_Area > 4 && In_StyleIndex != 27)
            {
                return;
            }
            // Pure black makes the fill fully transparent rather than painting it black. For
            // example, {0,0,0} gives alpha 0, while {0,0,1} stays opaque at 255.
            byte alpha = 255;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                alpha = 0;
            }
            // The five marquee paths show colour only for the Marquee effect (index 24). They are
            // cleared to transparent for every other effect.
            if (ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Marquee"))
            {
                Path_marquee1.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                Path_marquee2.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                Path_marquee3.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                Path_marquee4.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                Path_marquee5.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
            }
            else
            {
                Path_marquee1.Fill = Brushes.Transparent;
                Path_marquee2.Fill = Brushes.Transparent;
                Path_marquee3.Fill = Brushes.Transparent;
                Path_marquee4.Fill = Brushes.Transparent;
                Path_marquee5.Fill = Brushes.Transparent; 
            }
            // IndexOf returns 0 only when the name starts with "Animations". So
            // "Animations_Meteor" takes this storyboard route, while "Animation_Breathing", where
            // "Animation" is followed by an underscore instead of "s", takes the style route
            // below.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                Thread.Sleep(SleepTime);

                // The effects listed here keep their current path fills. Any other storyboard
                // effect, such as Meteor, Stack, Energy or Marquee, first paints all seven area
                // paths in the requested colour.
                if (!ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow") && 
                    !ItemStylesName[In_StyleIndex].Equals("Animations_Lighting") && 
                    !ItemStylesName[In_StyleIndex].Equals("Animations_ColorRing") && 
                    !ItemStylesName[In_StyleIndex].Equals("Animations_Planetary") && 
                    !ItemStylesName[In_StyleIndex].Equals("Animations_DoubleMeteor") && 
                    !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Blink") && 
                    !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Clock") && 
                    !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorPulse") && 
                    !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorShift") && 
                    !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorWave") && 
                    !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_RainbowWave") && 
                    !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Visor")
                    )
                {
                    Path_pch.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path_iocover1.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path_iocover2.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path_iocover3.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path_bottomright.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path_jrgb1.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path_jrgb2.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                }

                // Lighting plays per area, from storyboards keyed by the name plus "_" plus the
                // slot number. For example, "Animations_Lighting_2" is the storyboard for the IO
                // cover area.
                if (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting") || ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow"))
                {
                    // A single-storyboard or music effect is still running, so everything is
                    // stopped first. Each path is reset to opaque red with the
                    // Animation_NoAnimation style before the per-area storyboards start. The Stop
                    // and Start tag values bracket the fill and style change, the same pairing
                    // used at every style swap in this method.
                    if (Animations)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Stop();
                            }
                        }
                        Path_pch.Tag = "Stop";
                        Path_iocover1.Tag = "Stop";
                        Path_iocover2.Tag = "Stop";
                        Path_iocover3.Tag = "Stop";
                        Path_bottomright.Tag = "Stop";
                        Path_jrgb1.Tag = "Stop";
                        Path_jrgb2.Tag = "Stop";
                        Path_pch.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        Path_iocover1.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        Path_iocover2.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        Path_iocover3.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        Path_bottomright.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        Path_jrgb1.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        Path_jrgb2.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        Path_pch.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path_iocover1.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path_iocover2.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path_iocover3.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path_bottomright.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path_jrgb1.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path_jrgb2.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path_pch.Tag = "Start";
                        Path_iocover1.Tag = "Start";
                        Path_iocover2.Tag = "Start";
                        Path_iocover3.Tag = "Start";
                        Path_bottomright.Tag = "Start";
                        Path_jrgb1.Tag = "Start";
                        Path_jrgb2.Tag = "Start";
                        Animations = false;
                    }
                    // All five area storyboards are looked up and started. A missing key leaves
                    // that slot null, and the slot is skipped.
                    if (In_AllArea)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            Array_Storyboard[i] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + i.ToString()) as Storyboard;
                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Begin();
                            }
                        }
                        return;
                    }
                    // Only the requested area's paths get the Stop tag, and only that slot's
                    // storyboard is replaced and started. The other areas keep whatever they were
                    // already running.
                    switch (In_Area)
                    {
                        case 0:
                            Path_bottomright.Tag = "Stop";
                            break;
                        case 1:
                            Path_pch.Tag = "Stop";
                            break;
                        case 2:
                            Path_iocover1.Tag = "Stop";
                            Path_iocover2.Tag = "Stop";
                            Path_iocover3.Tag = "Stop";
                            break;
                        case 3:
                            Path_jrgb1.Tag = "Stop";
                            break;
                        case 4:
                            Path_jrgb2.Tag = "Stop";
                            break;
                    }
                    Array_Storyboard[In_Area] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + In_Area.ToString()) as Storyboard;
                    if (Array_Storyboard[In_Area] != null)
                    {
                        Array_Storyboard[In_Area].Begin();
                    }
                    return;
                }

                // Uses the five Animations_Rainbow slot storyboards, like an all-area Lighting
                // start but without stopping the current storyboards first.
                if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        Array_Storyboard[i] = TryFindResource("Animations_Rainbow" + "_" + i.ToString()) as Storyboard;
                        if (Array_Storyboard[i] != null)
                        {
                            Array_Storyboard[i].Begin();
                        }
                    }
                    return;
                }
                // Every other storyboard effect, such as ColorRing, plays as one storyboard under
                // its bare name in slot 0 across the whole panel, ignoring In_Area. All slots are
                // stopped first, and Animations is set so the next call resets the paths.
                for (int i = 0; i < Array_Storyboard.Length; i++)
                {
                    if (Array_Storyboard[i] != null)
                    {
                        Array_Storyboard[i].Stop();
                    }
                }
                Animations = true;
                // If no storyboard has this key, nothing starts, but Animations stays true, so the
                // next call still performs the reset.
                Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                if (Array_Storyboard[0] != null)
                {
                    Array_Storyboard[0].Begin();
                    return;
                }
                return;
            }

            // From here on, In_StyleIndex names a Style. TryFindResource searches up the resource
            // tree, and the "as" cast yields null if the key is missing or holds something other
            // than a Style.
            StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
            
            // This is the same reset as in the Lighting branch. The previous storyboard or music
            // effect is stopped, and every path goes back to opaque red with Animation_NoAnimation
            // before the new style is applied.
            if (Animations)
            {
                for (int i = 0; i < Array_Storyboard.Length; i++)
                {
                    if (Array_Storyboard[i] != null)
                    {
                        Array_Storyboard[i].Stop();
                    }
                }
                Path_pch.Tag = "Stop";
                Path_iocover1.Tag = "Stop";
                Path_iocover2.Tag = "Stop";
                Path_iocover3.Tag = "Stop";
                Path_bottomright.Tag = "Stop";
                Path_jrgb1.Tag = "Stop";
                Path_jrgb2.Tag = "Stop";
                Path_pch.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                Path_iocover1.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                Path_iocover2.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                Path_iocover3.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                Path_bottomright.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                Path_jrgb1.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                Path_jrgb2.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                Path_pch.Style = TryFindResource("Animation_NoAnimation") as Style;
                Path_iocover1.Style = TryFindResource("Animation_NoAnimation") as Style;
                Path_iocover2.Style = TryFindResource("Animation_NoAnimation") as Style;
                Path_iocover3.Style = TryFindResource("Animation_NoAnimation") as Style;
                Path_bottomright.Style = TryFindResource("Animation_NoAnimation") as Style;
                Path_jrgb1.Style = TryFindResource("Animation_NoAnimation") as Style;
                Path_jrgb2.Style = TryFindResource("Animation_NoAnimation") as Style;
                Path_pch.Tag = "Start";
                Path_iocover1.Tag = "Start";
                Path_iocover2.Tag = "Start";
                Path_iocover3.Tag = "Start";
                Path_bottomright.Tag = "Start";
                Path_jrgb1.Tag = "Start";
                Path_jrgb2.Tag = "Start";
                Animations = false;
            }

            // Music styles (indices 11 to 15) always cover the whole panel, whatever In_Area is.
            // They also set Animations, so the next call performs the reset above.
            if (ItemStylesName[In_StyleIndex].Equals("Animation_Music") || ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP"))
            {
                Animations = true;
                In_AllArea = true;
            }

            // All seven paths are stopped and recoloured, and, when the Style exists, restyled and
            // tagged Start. If the Style lookup failed, the paths keep the new fill and stay
            // tagged Stop.
            if (In_AllArea)
            {
                for (int i = 0; i < Array_Storyboard.Length; i++)
                {
                    if (Array_Storyboard[i] != null)
                    {
                        Array_Storyboard[i].Stop();
                    }
                }
                Path_pch.Tag = "Stop";
                Path_iocover1.Tag = "Stop";
                Path_iocover2.Tag = "Stop";
                Path_iocover3.Tag = "Stop";
                Path_bottomright.Tag = "Stop";
                Path_jrgb1.Tag = "Stop";
                Path_jrgb2.Tag = "Stop";
                Thread.Sleep(SleepTime);
                Path_pch.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                Path_iocover1.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                Path_iocover2.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                Path_iocover3.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                Path_bottomright.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                Path_jrgb1.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                Path_jrgb2.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                if (StyleResource != null)
                {
                    Path_pch.Style = StyleResource;
                    Path_iocover1.Style = StyleResource;
                    Path_iocover2.Style = StyleResource;
                    Path_iocover3.Style = StyleResource;
                    Path_bottomright.Style = StyleResource;
                    Path_jrgb1.Style = StyleResource;
                    Path_jrgb2.Style = StyleResource;
                    Path_pch.Tag = "Start";
                    Path_iocover1.Tag = "Start";
                    Path_iocover2.Tag = "Start";
                    Path_iocover3.Tag = "Start";
                    Path_bottomright.Tag = "Start";
                    Path_jrgb1.Tag = "Start";
                    Path_jrgb2.Tag = "Start";
                    return;
                }
            }
            else if (In_Area > -1)
            {
                if (Array_Storyboard[In_Area] != null)
                {
                    Array_Storyboard[In_Area].Stop();
                }
                // Each case paints its area's paths. If the Style exists, it then swaps the style
                // in between a Stop tag and a Start tag, with a SleepTime pause. Area 2 updates
                // its three IO cover paths together. For example, In_Area 3 with {255,0,0} fills
                // Path_jrgb1 opaque red and applies the style to that path alone.
                switch (In_Area)
                {
                    case 0:
                        Path_bottomright.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource != null)
                        {
                            Path_bottomright.Tag = "Stop";
                            Thread.Sleep(SleepTime);
                            Path_bottomright.Style = StyleResource;
                            Path_bottomright.Tag = "Start";
                            return;
                        }
                        break;
                    case 1:
                        Path_pch.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource != null)
                        {
                            Path_pch.Tag = "Stop";
                            Thread.Sleep(SleepTime);
                            Path_pch.Style = StyleResource;
                            Path_pch.Tag = "Start";
                            return;
                        }
                        break;
                    case 2:
                        Path_iocover1.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Path_iocover2.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Path_iocover3.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource != null)
                        {
                            Path_iocover1.Tag = "Stop";
                            Path_iocover2.Tag = "Stop";
                            Path_iocover3.Tag = "Stop";
                            Thread.Sleep(SleepTime);
                            Path_iocover1.Style = StyleResource;
                            Path_iocover2.Style = StyleResource;
                            Path_iocover3.Style = StyleResource;
                            Path_iocover1.Tag = "Start";
                            Path_iocover2.Tag = "Start";
                            Path_iocover3.Tag = "Start";
                            return;
                        }
                        break;
                    case 3:
                        Path_jrgb1.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource != null)
                        {
                            Path_jrgb1.Tag = "Stop";
                            Thread.Sleep(SleepTime);
                            Path_jrgb1.Style = StyleResource;
                            Path_jrgb1.Tag = "Start";
                            return;
                        }
                        break;
                    // This is the last case, so it ends without a return. Reaching the end of the
                    // method has the same effect.
                    case 4:
                        Path_jrgb2.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource != null)
                        {
                            Path_jrgb2.Tag = "Stop";
                            Thread.Sleep(SleepTime);
                            Path_jrgb2.Style = StyleResource;
                            Path_jrgb2.Tag = "Start";
                        }
                        break;
                }
            }
        }
    }
}
