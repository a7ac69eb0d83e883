/*
 * Drives a board picture with six selectable zones and three lit areas. The six radio buttons and
 * the six highlight rectangles share indexes 0 to 5. Hover and check events store that index in
 * MainData fields and raise a callback. SetMouseEnterStyle, SetMouseLeaveStyle and SetCheckedStyle
 * read those same fields back to update the overlays, with indexes 5 to 8 all resolving to the
 * sixth button. SetStyleEffect separately recolours Path2, Path3 and Path4 and swaps their styles
 * or storyboards for an effect index into ItemStylesName.
 */
namespace UC_Dynamic.Animation_MB
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Diagnostics;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Effects;
    using System.Windows.Shapes;
    using System.Windows.Threading;

    /// <summary>
    /// UC_Panel_7C36_1_X570
    /// </summary>
    public partial class UC_Panel_7C36_1_X570 : UserControl, IComponentConnector
    {
        /// <summary>
        /// Set when a storyboard effect or a music style has taken over Path2 to Path4. When a
        /// later Lighting or Style call sees it true, that call stops all storyboards and resets
        /// those paths before clearing it.
        /// </summary>
        private bool Animations = false;
        /// <summary>
        /// Style found by name in the latest Style-branch call of SetStyleEffect. It is null when
        /// no resource of that name exists, and then the paths are recoloured but keep their old
        /// style.
        /// </summary>
        private Style StyleResource = null;
        /// <summary>
        /// Overlays Rect1 to Rect6, kept index-aligned with listRadio so one index picks both a
        /// button and its overlay.
        /// </summary>
        private List<Rectangle> listRest = new List<Rectangle>();
        private List<RadioButton> listRadio = new List<RadioButton>();
        /// <summary>
        /// One slot per area 0 to 2. Lighting storyboards go in their area's slot, while every
        /// other storyboard effect uses only slot 0.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[3];
        /// <summary>
        /// Milliseconds the calling thread pauses before storyboard effects and between stopping
        /// and restyling a path.
        /// </summary>
        private int SleepTime = 10;
        /// <summary>
        /// Effect names indexed by In_StyleIndex in SetStyleEffect, 30 entries numbered 0 to 29.
        /// Names starting with Animations run as storyboards, and the rest are applied as Styles.
        /// Several names repeat, so different indexes give the same effect, for example 1 and 29,
        /// or 11, 12 and 14.
        /// </summary>
        private string[] ItemStylesName = new string[] { "Animation_Off", "Animations_ColorRing", "Animations_Meteor", "Animations_Stack", "Animation_Breathing", "Animation_Flashing", "Animation_Doubleflashing", "Animation_NoAnimation", "Animations_Lighting", "Animation_CPUTemp", "Animation_Random", "Animation_MusicPOP", "Animation_MusicPOP", "Animation_Music", "Animation_MusicPOP", "Animation_Music", "Animations_Planetary", "Animations_DoubleMeteor", "Animations_Energy", "Animations_JCORSAIR_Blink", "Animations_JCORSAIR_Clock", "Animations_JCORSAIR_ColorPulse", "Animations_JCORSAIR_ColorShift", "Animations_JCORSAIR_ColorWave", "Animations_JCORSAIR_Marquee", "Animations_JCORSAIR_RainbowWave", "Animations_JCORSAIR_Visor", "Animations_RainbowFlashing", "Animations_RainbowDoubleflashing", "Animations_ColorRing"};
        public UC_Panel_7C36_1_X570()
        {
            InitializeComponent();
            listRest.Add(Rect1);
            listRest.Add(Rect2);
            listRest.Add(Rect3);
            listRest.Add(Rect4);
            listRest.Add(Rect5);
            listRest.Add(Rect6);
            listRadio.Add(IOCover);
            listRadio.Add(MysticLight);
            listRadio.Add(JRGB1);
            listRadio.Add(JRAINBOW1);
            listRadio.Add(JRAINBOW2);
            listRadio.Add(JCORSAIR);
            // Each button's Tag holds its list index as a string, which the mouse handlers convert
            // back to an int. All six buttons share the same three handlers.
            for (int i = 0; i < listRadio.Count; i++)
            {
                listRadio[i].Tag = i.ToString();
                listRadio[i].MouseEnter += UC_Panel_7C36_1_X570_MouseEnter;
                listRadio[i].MouseLeave += UC_Panel_7C36_1_X570_MouseLeave;
                listRadio[i].Checked += UC_Panel_7C36_1_X570_Checked;
            }
        }

        /// <summary>
        /// Maps the checked button's name to index 0 to 5, stores it in
        /// MainData.iCheckedCallBackIndex and raises CheckedCallback. It also runs when
        /// SetCheckedStyle checks a button that was unchecked, not only on a click.
        /// </summary>
        private void UC_Panel_7C36_1_X570_Checked(object sender, RoutedEventArgs e)
        {
            switch ((sender as RadioButton).Name)
            {
                case "IOCover":
                    MainData.iCheckedCallBackIndex = 0;
                    CheckedCallback();
                    break;
                case "MysticLight":
                    MainData.iCheckedCallBackIndex = 1;
                    CheckedCallback();
                    break;
                case "JRGB1":
                    MainData.iCheckedCallBackIndex = 2;
                    CheckedCallback();
                    break;
                case "JRAINBOW1":
                    MainData.iCheckedCallBackIndex = 3;
                    CheckedCallback();
                    break;
                case "JRAINBOW2":
                    MainData.iCheckedCallBackIndex = 4;
                    CheckedCallback();
                    break;
                case "JCORSAIR":
                    // When the shared index is already 6 to 8, checking JCORSAIR does not
                    // overwrite it or raise the callback. This keeps the value that
                    // SetCheckedStyle maps onto the JCORSAIR button.
                    if (MainData.iCheckedCallBackIndex > 5 && MainData.iCheckedCallBackIndex <= 8)
                    {
                        break;
                    }
                    MainData.iCheckedCallBackIndex = 5;
                    CheckedCallback();
                    break;
                // A name outside the six still sets index 5, but raises no callback.
                default:
                    MainData.iCheckedCallBackIndex = 5;
                    break;
            }
        }

        /// <summary>
        /// Reads the index back from the Tag set in the constructor and raises MouseLeaveCallback.
        /// The callback is invoked directly, so it must be assigned before the pointer can reach a
        /// button.
        /// </summary>
        private void UC_Panel_7C36_1_X570_MouseLeave(object sender, MouseEventArgs e)
        {
            MainData.iLeaveCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            MouseLeaveCallback();
        }

        /// <summary>
        /// Same as the leave handler, but for MainData.iEnterCallBackIndex and MouseEnterCallback.
        /// </summary>
        private void UC_Panel_7C36_1_X570_MouseEnter(object sender, MouseEventArgs e)
        {
            MainData.iEnterCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            MouseEnterCallback();
        }

        /// <summary>
        /// Shows the hover overlay at opacity 0.2. Indexes 5 to 8 all light the sixth rectangle, so
        /// 7 gives listRest[5]; indexes above 8 change nothing.
        /// </summary>
        public void SetMouseEnterStyle()
        {
            if (MainData.iEnterCallBackIndex > 8)
            {
                return;
            }
            if (MainData.iEnterCallBackIndex >= 5)
            {
                listRest[5].Opacity = 0.2;
                return;
            }
            listRest[MainData.iEnterCallBackIndex].Opacity = 0.2;
        }

        /// <summary>
        /// Removes the hover overlay. A faint 0.1 stays when the matching button is checked,
        /// otherwise opacity is 0. Indexes 5 to 8 again resolve to the sixth button and rectangle,
        /// and above 8 nothing changes.
        /// </summary>
        public void SetMouseLeaveStyle()
        {
            if (MainData.iLeaveCallBackIndex > 8)
            {
                return;
            }
            if (MainData.iLeaveCallBackIndex >= 5)
            {
                if (listRadio[5].IsChecked.Value)
                {
                    listRest[5].Opacity = 0.1;
                    return;
                }
                listRest[5].Opacity = 0;
                return;
            }
            if (listRadio[MainData.iLeaveCallBackIndex].IsChecked.Value)
            {
                listRest[MainData.iLeaveCallBackIndex].Opacity = 0.1;
                return;
            }
            listRest[MainData.iLeaveCallBackIndex].Opacity = 0;
        }

        /// <summary>
        /// Checks the button for MainData.iCheckedCallBackIndex and then zeroes every overlay,
        /// including the selected one. The 0.1 checked tint returns only when SetMouseLeaveStyle
        /// runs for it. An index above 8 instead clears all overlays and unchecks every button.
        /// </summary>
        public void SetCheckedStyle()
        {
            if (MainData.iCheckedCallBackIndex > 8)
            {
                ClearAllRect();
                return;
            }
            if (MainData.iCheckedCallBackIndex >= 5)
            {
                // For 6 to 8 this can raise Checked on JCORSAIR, where the guard keeps the index
                // unchanged. So 7 stays 7, and no further callback is raised.
                listRadio[5].IsChecked = true;
            }
            else
            {
                listRadio[MainData.iCheckedCallBackIndex].IsChecked = true;
            }
            foreach (Rectangle rect in listRest)
            {
                rect.Opacity = 0;
            }
        }
        /// <summary>
        /// Raised after MainData.iEnterCallBackIndex is set; its return value is ignored.
        /// </summary>
        private Func<object> mouse_enter_Callback;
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

        /// <summary>
        /// Raised after MainData.iLeaveCallBackIndex is set; its return value is ignored.
        /// </summary>
        private Func<object> mouse_leave_Callback;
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

        /// <summary>
        /// Raised after MainData.iCheckedCallBackIndex is set for a named button; its return value
        /// is ignored.
        /// </summary>
        private Func<object> checked_Callback;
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
        /// Unchecking a WPF RadioButton raises Unchecked, not Checked, so this never reaches the
        /// Checked handler or CheckedCallback.
        /// </summary>
        public void ClearAllRect()
        {
            foreach (Rectangle rect in listRest)
            {
                rect.Opacity = 0;
            }
            foreach (RadioButton rect2 in listRadio)
            {
                rect2.IsChecked = false;
            }
        }

        /// <summary>
        /// Applies effect In_StyleIndex in colour In_ColorValue, whose first three bytes are used
        /// as red, green and blue. It targets area In_Area (0 is Path2, 1 is Path4, 2 is Path3), or
        /// all three areas when In_AllArea is true.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // Area 7 with index 14 becomes index 29. Index 29 is the only one that passes the
            // check below for areas above 2, so (7, 14) proceeds as Animations_ColorRing while (7,
            // 13) returns at once.
            if (In_Area == 7 && In_StyleIndex == 14)
            {
                In_StyleIndex = 29;
            }
            if (In_Area > 2 && In_StyleIndex != 29)
            {
                return;
            }
            // Pure black is drawn fully transparent: {0,0,0} gives alpha 0, while any other colour
            // such as {255,0,0} stays opaque.
            byte alpha = byte.MaxValue;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                alpha = 0;
            }
            // Animation is hidden for every effect and shown again only by the generic storyboard
            // branch below.
            Animation.Visibility = Visibility.Hidden;
            // IndexOf equal to 0 means the name begins with Animations. Names with the Animation_
            // prefix fall to the Style branch.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                System.Threading.Thread.Sleep(SleepTime);
                // Only names outside this list are coloured here. Of those, the switch recolours
                // just the Meteor, Stack, Energy and JCORSAIR Marquee paths, and every other name
                // leaves the fills untouched.
                if (!ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow") && !ItemStylesName[In_StyleIndex].Equals("Animations_Lighting") && !ItemStylesName[In_StyleIndex].Equals("Animations_ColorRing") && !ItemStylesName[In_StyleIndex].Equals("Animations_Planetary") && !ItemStylesName[In_StyleIndex].Equals("Animations_DoubleMeteor") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Blink") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Clock") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorPulse") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorShift") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorWave") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_RainbowWave") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Visor"))
                {
                    switch (ItemStylesName[In_StyleIndex])
                    {
                        case "Animations_Meteor":
                            Path10.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Path11.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Path12.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_Stack":
                            Path14.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Path15.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Path16.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_Energy":
                            Path30.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Path31.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Path32.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        case "Animations_JCORSAIR_Marquee":
                            Path58.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Path59.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Path60.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                        default:
                            break;
                    }
                }
                // Lighting runs as up to three storyboards named with an _0, _1 or _2 suffix, one
                // per area, rather than as a single storyboard.
                if (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting") || ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow"))
                {
                    // Undoes an earlier storyboard or music effect. It stops every slot and
                    // returns Path2 to Path4 to opaque red with the Animation_NoAnimation style,
                    // with the Tag going Stop, then Start only after the new Style is set.
                    if (Animations)
                    {
                        for (int j = 0; j < Array_Storyboard.Length; j++)
                        {
                            if (Array_Storyboard[j] != null)
                            {
                                Array_Storyboard[j].Stop();
                            }
                        }
                        Path2.Tag = "Stop";
                        Path3.Tag = "Stop";
                        Path4.Tag = "Stop";
                        Path2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
                        Path3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
                        Path4.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
                        Path2.Style = (TryFindResource("Animation_NoAnimation") as Style);
                        Path3.Style = (TryFindResource("Animation_NoAnimation") as Style);
                        Path4.Style = (TryFindResource("Animation_NoAnimation") as Style);
                        Path2.Tag = "Start";
                        Path3.Tag = "Start";
                        Path4.Tag = "Start";
                        Animations = false;
                    }
                    // All areas: each slot is replaced by its suffixed storyboard and started. A
                    // missing resource leaves that slot null, and null slots are skipped by every
                    // later Stop loop.
                    if (In_AllArea)
                    {
                        for (int k = 0; k < Array_Storyboard.Length; k++)
                        {
                            Array_Storyboard[k] = (TryFindResource(ItemStylesName[In_StyleIndex] + "_" + k.ToString()) as Storyboard);
                            if (Array_Storyboard[k] != null)
                            {
                                Array_Storyboard[k].Begin();
                            }
                        }
                    }
                    else
                    {
                        // One area: only that area's path is tagged Stop and only its slot is
                        // reloaded, so the other areas keep running. Area 1 maps to Path4 and area
                        // 2 to Path3.
                        switch (In_Area)
                        {
                            case 0:
                                Path2.Tag = "Stop";
                                break;
                            case 1:
                                Path4.Tag = "Stop";
                                break;
                            case 2:
                                Path3.Tag = "Stop";
                                break;
                        }
                        Array_Storyboard[In_Area] = (TryFindResource(ItemStylesName[In_StyleIndex] + "_" + In_Area.ToString()) as Storyboard);
                        if (Array_Storyboard[In_Area] != null)
                        {
                            Array_Storyboard[In_Area].Begin();
                        }
                    }
                }
                else if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
                {
                    for (int l = 0; l < Array_Storyboard.Length; l++)
                    {
                        Array_Storyboard[l] = (TryFindResource("Animations_Rainbow_" + l.ToString()) as Storyboard);
                        if (Array_Storyboard[l] != null)
                        {
                            Array_Storyboard[l].Begin();
                        }
                    }
                }
                else
                {
                    // Any other storyboard effect stops every slot, shows Animation and starts the
                    // storyboard named exactly after the effect in slot 0, whatever In_Area or
                    // In_AllArea say. Setting Animations makes a later Lighting or Style call
                    // reset Path2 to Path4 first.
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                        {
                            Array_Storyboard[i].Stop();
                        }
                    }
                    Animations = true;
                    Animation.Visibility = Visibility.Visible;
                    Array_Storyboard[0] = (TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard);
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                }
            }
            else
            {
                // Style branch: the style is resolved once here and shared by every path this call
                // updates.
                StyleResource = (TryFindResource(ItemStylesName[In_StyleIndex]) as Style);
                // Same reset as in the Lighting branch, so paths left by a storyboard or music
                // effect start from red and Animation_NoAnimation before the new style.
                if (Animations)
                {
                    for (int m = 0; m < Array_Storyboard.Length; m++)
                    {
                        if (Array_Storyboard[m] != null)
                        {
                            Array_Storyboard[m].Stop();
                        }
                    }
                    Path2.Tag = "Stop";
                    Path3.Tag = "Stop";
                    Path4.Tag = "Stop";
                    Path2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
                    Path3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
                    Path4.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(byte.MaxValue, byte.MaxValue, 0, 0));
                    Path2.Style = (TryFindResource("Animation_NoAnimation") as Style);
                    Path3.Style = (TryFindResource("Animation_NoAnimation") as Style);
                    Path4.Style = (TryFindResource("Animation_NoAnimation") as Style);
                    Path2.Tag = "Start";
                    Path3.Tag = "Start";
                    Path4.Tag = "Start";
                    Animations = false;
                }
                // Music effects always cover all three areas and set Animations, so a later call
                // resets the paths first. For example, index 13 with In_AllArea false and In_Area
                // 1 still restyles Path2, Path3 and Path4.
                if (ItemStylesName[In_StyleIndex].Equals("Animation_Music") || ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP"))
                {
                    Animations = true;
                    In_AllArea = true;
                }
                // All areas: storyboards are stopped, the paths are tagged Stop and then
                // recoloured. The Style and the Start tag follow only when the style was found.
                if (In_AllArea)
                {
                    for (int n = 0; n < Array_Storyboard.Length; n++)
                    {
                        if (Array_Storyboard[n] != null)
                        {
                            Array_Storyboard[n].Stop();
                        }
                    }
                    Path2.Tag = "Stop";
                    Path3.Tag = "Stop";
                    Path4.Tag = "Stop";
                    System.Threading.Thread.Sleep(SleepTime);
                    Path2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path4.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    if (StyleResource != null)
                    {
                        Path2.Style = StyleResource;
                        Path3.Style = StyleResource;
                        Path4.Style = StyleResource;
                        Path2.Tag = "Start";
                        Path3.Tag = "Start";
                        Path4.Tag = "Start";
                    }
                }
                else if (In_Area > -1)
                {
                    if (Array_Storyboard[In_Area] != null)
                    {
                        Array_Storyboard[In_Area].Stop();
                    }
                    switch (In_Area)
                    {
                        // Areas outside 0 to 2 return without recolouring.
                        default:
                            return;
                        case 0:
                            // The colour is set even when the style is missing. The Stop tag,
                            // pause, Style swap and Start tag happen only when the style exists,
                            // and the same holds for the other two areas.
                            Path2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                Path2.Tag = "Stop";
                                System.Threading.Thread.Sleep(SleepTime);
                                Path2.Style = StyleResource;
                                Path2.Tag = "Start";
                            }
                            break;
                        case 1:
                            Path4.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                Path4.Tag = "Stop";
                                System.Threading.Thread.Sleep(SleepTime);
                                Path4.Style = StyleResource;
                                Path4.Tag = "Start";
                            }
                            break;
                        case 2:
                            Path3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                Path3.Tag = "Stop";
                                System.Threading.Thread.Sleep(SleepTime);
                                Path3.Style = StyleResource;
                                Path3.Tag = "Start";
                            }
                            break;
                    }
                }
            }
        }
    }
}
