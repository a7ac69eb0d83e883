/*
 * Drives an interactive board diagram made of ten radio buttons, ten highlight rectangles paired
 * with them by position, and eight path shapes that show a lighting effect through their fill,
 * style and storyboards. Mouse enter, leave and check events on a button store that button's
 * position in a shared MainData index field and then invoke a callback supplied by the host. The
 * public Set...Style methods read those same fields to set rectangle opacities or to check
 * buttons. SetStyleEffect takes an area, an index into ItemStylesName and an RGB triple, stops
 * storyboards from the previous effect, and then either starts a storyboard resource or applies a
 * Style resource and a solid fill to one path or to all eight. The Animations field records
 * between calls whether a whole-board effect is running, so the next call can reset every path
 * before it applies its own effect.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Media.Animation;
using System.Threading;

namespace UC_Dynamic.Animation_MB
{
    /// <summary>
    /// UC_Panel_7B78_1_X470.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7B78_1_X470 : UserControl
    {
        /// <summary>
        /// Host callbacks, invoked with no arguments once the matching event has stored its index
        /// in MainData. They stay null until they are assigned through the properties below.
        /// </summary>
        private Func<object> mouse_enter_Callback;
        private Func<object> mouse_leave_Callback;
        private Func<object> checked_Callback;

        /// <summary>
        /// InitializeComponent must run first so the named elements exist. The two lists are filled
        /// in matching order, so position i in listRest is the highlight used for position i in
        /// listRadio.
        /// </summary>
        public UC_Panel_7B78_1_X470()
        {
            InitializeComponent();

            listRest.Add(Rect1);
            listRest.Add(Rect2);
            listRest.Add(Rect3);
            listRest.Add(Rect4);
            listRest.Add(Rect5);
            listRest.Add(Rect6);
            listRest.Add(Rect7);
            listRest.Add(Rect8);
            listRest.Add(Rect9);
            listRest.Add(Rect10);


            listRadio.Add(IOCover);
            listRadio.Add(MysticLight1);
            listRadio.Add(MysticLight2);
            listRadio.Add(UC_Mystic_Light);
            listRadio.Add(MysticLight4);
            listRadio.Add(LOGO1);
            listRadio.Add(LOGO2);
            listRadio.Add(Extend);
            listRadio.Add(JRAINBOW);
            listRadio.Add(JCORSAIR_STRIP);

            // Each button's Tag holds its list position as a string, and the handlers turn it back
            // into a number with Convert.ToInt32, so the Tag must stay numeric. For example,
            // JRAINBOW is added ninth and gets Tag "8".
            for (int i = 0; i < listRadio.Count; i++)
            {
                listRadio[i].Tag = i.ToString();
                listRadio[i].MouseEnter += UC_Panel_7B78_1_X470_MouseEnter;
                listRadio[i].MouseLeave += UC_Panel_7B78_1_X470_MouseLeave;
                listRadio[i].Checked += UC_Panel_7B78_1_X470_Checked;
            }


        }
        /// <summary>
        /// Reports the checked button's position from its Tag, then again from a fixed number
        /// chosen by its Name, and invokes CheckedCallback after each assignment. CheckedCallback
        /// must be assigned before any button can be checked, because it is invoked without a null
        /// check.
        /// </summary>
        private void UC_Panel_7B78_1_X470_Checked(object sender, RoutedEventArgs e)
        {
            MainData.iCheckedCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            CheckedCallback();
            // The fixed numbers equal the Tag positions set in the constructor, so checking
            // IOCover runs the callback a second time, again with index 0.
            switch ((sender as RadioButton).Name)
            {
                case "IOCover":
                    MainData.iCheckedCallBackIndex = 0;
                    CheckedCallback();
                    break;
                case "MysticLight1":
                    MainData.iCheckedCallBackIndex = 1;
                    CheckedCallback();
                    break;
                case "MysticLight2":
                    MainData.iCheckedCallBackIndex = 2;
                    CheckedCallback();
                    break;
                case "UC_Mystic_Light":
                    MainData.iCheckedCallBackIndex = 3;
                    CheckedCallback();
                    break;
                case "MysticLight4":
                    MainData.iCheckedCallBackIndex = 4;
                    CheckedCallback();
                    break;
                case "LOGO1":
                    MainData.iCheckedCallBackIndex = 5;
                    CheckedCallback();
                    break;
                case "LOGO2":
                    MainData.iCheckedCallBackIndex = 6;
                    CheckedCallback();
                    break;
                case "Extend":
                    MainData.iCheckedCallBackIndex = 7;
                    CheckedCallback();
                    break;
                case "JRAINBOW":
                    MainData.iCheckedCallBackIndex = 8;
                    CheckedCallback();
                    break;
                case "JCORSAIR_STRIP":
                    // The index here is whatever the first callback left behind, normally 9 from
                    // the Tag. Only when it is 9 or less is it set to 9 and reported again.
                    if (MainData.iCheckedCallBackIndex <= 9)
                    {
                        MainData.iCheckedCallBackIndex = 9;
                        CheckedCallback();
                    }
                    break;
                // A name that is not in the list sets the index to 9 without invoking the
                // callback.
                default:
                    {
                        MainData.iCheckedCallBackIndex = 9;
                    }
                    break;
            }
        }
        /// <summary>
        /// Stores the position of the button the pointer left in MainData.iLeaveCallBackIndex.
        /// MouseLeaveCallback must already be assigned.
        /// </summary>
        private void UC_Panel_7B78_1_X470_MouseLeave(object sender, MouseEventArgs e)
        {
            MainData.iLeaveCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            MouseLeaveCallback();
        }

        /// <summary>
        /// Stores the position of the button under the pointer in MainData.iEnterCallBackIndex.
        /// MouseEnterCallback must already be assigned.
        /// </summary>
        private void UC_Panel_7B78_1_X470_MouseEnter(object sender, MouseEventArgs e)
        {
            MainData.iEnterCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            MouseEnterCallback();
        }
        /// <summary>
        /// Shows the hover highlight at 0.2 opacity for the index last stored by the enter handler.
        /// Indices 9 to 12 all land on the tenth rectangle, and anything above 12 does nothing. For
        /// example, index 11 sets listRest[9].Opacity to 0.2.
        /// </summary>
        public void SetMouseEnterStyle()
        {
            if (MainData.iEnterCallBackIndex > 12)
                return;
            if (MainData.iEnterCallBackIndex >= 9)
                listRest[9].Opacity = 0.2;
            else
                listRest[MainData.iEnterCallBackIndex].Opacity = 0.2;
        }
        /// <summary>
        /// Restores a highlight after the pointer leaves: 0.1 if the matching button is checked,
        /// otherwise 0. As in SetMouseEnterStyle, indices 9 to 12 fold onto the last rectangle and
        /// anything above 12 does nothing.
        /// </summary>
        public void SetMouseLeaveStyle()
        {
            if (MainData.iLeaveCallBackIndex > 12)
                return;
            if (MainData.iLeaveCallBackIndex >= 9)
            {
                if (listRadio[9].IsChecked.Value)
                    listRest[9].Opacity = 0.1;
                else
                    listRest[9].Opacity = 0;
            }
            else
            {
                if (listRadio[MainData.iLeaveCallBackIndex].IsChecked.Value)
                    listRest[MainData.iLeaveCallBackIndex].Opacity = 0.1;
                else
                    listRest[MainData.iLeaveCallBackIndex].Opacity = 0;
            }
        }

        /// <summary>
        /// Checks the button for MainData.iCheckedCallBackIndex and hides every highlight. An index
        /// above 12 instead hides all highlights and unchecks every button.
        /// </summary>
        public void SetCheckedStyle()
        {
            if (MainData.iCheckedCallBackIndex > 12)
                ClearAllRect();
            else
            {
                // Setting IsChecked to true on a button that was not already checked makes WPF
                // raise its Checked event. That runs UC_Panel_7B78_1_X470_Checked, which invokes
                // CheckedCallback again. A button that is already checked raises nothing.
                if (MainData.iCheckedCallBackIndex >= 9)
                    listRadio[9].IsChecked = true;
                else
                    listRadio[MainData.iCheckedCallBackIndex].IsChecked = true;
                // All ten rectangles go to opacity 0 afterwards, which also removes any 0.1 or 0.2
                // values set by the mouse handlers.
                foreach (var item in listRest)
                {
                    item.Opacity = 0;
                }
            }
        }
        
        /// <summary>
        /// The values returned by the three callbacks are ignored here; only their side effects
        /// count.
        /// </summary>
        public Func<object> MouseEnterCallback
        {
            get { return mouse_enter_Callback; }
            set { mouse_enter_Callback = value; }
        }

        public Func<object> MouseLeaveCallback
        {
            get { return mouse_leave_Callback; }
            set { mouse_leave_Callback = value; }
        }

        public Func<object> CheckedCallback
        {
            get { return checked_Callback; }
            set { checked_Callback = value; }
        }
        /// <summary>
        /// Returns the panel to a state with nothing selected: every highlight hidden and every
        /// button's IsChecked set to false.
        /// </summary>
        public void ClearAllRect()
        {
            foreach (var item in listRest)
            {
                item.Opacity = 0;
            }
            foreach (var item in listRadio)
            {
                item.IsChecked = false;
            }
        }
        /// <summary>
        /// True while a whole-board effect started by SetStyleEffect is running: an Animations_*
        /// storyboard other than Animations_Lighting, or Animation_CPUTemp or Animation_Music.
        /// While it is true, the next SetStyleEffect call stops every storyboard. On the
        /// Animations_Lighting path and for every style key that does not start with "Animations",
        /// that call also resets all paths to red with the Animation_NoAnimation style.
        /// </summary>
        private bool Animations = false;
        /// <summary>
        /// One storyboard slot for each area from 0 to 7. Slot 0 also holds a whole-board
        /// Animations_* storyboard, which the next call stops through its whole-board loop.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[8];
        /// <summary>
        /// Style looked up for the latest effect whose key does not start with "Animations". It is
        /// null when the key is not found, and path styles are then left unchanged.
        /// </summary>
        private Style StyleResource;
        private List<Rectangle> listRest = new List<Rectangle>();
        private List<RadioButton> listRadio = new List<RadioButton>();
        /// <summary>
        /// Resource keys indexed by SetStyleEffect's In_StyleIndex, valid from 0 to 17. Keys
        /// starting with "Animations" are looked up as Storyboards, and Animations_Lighting adds a
        /// suffix from _0 to _7 for each area. The other keys are looked up as Styles. Some keys
        /// repeat, so different indices can select the same resource.
        /// </summary>
        private string[] ItemStylesName = new string[]
        {
                "Animation_Off",
                "Animations_Rainbow",
                "Animations_Marquee",
                "Animations_Meteor",
                "Animations_Stack",
                "Animation_Breathing",
                "Animation_Flashing",
                "Animation_Doubleflashing",
                "Animation_NoAnimation",
                "Animations_Lighting",
                "Animation_CPUTemp",
                "Animation_Random",
                "Animation_MusicPOP",
                "Animation_MusicPOP",
                "Animation_Music",
                "Animation_MusicPOP",
                "Animation_Music",
                "Animations_Rainbow",
        };
        /// <summary>
        /// Number of milliseconds that Thread.Sleep blocks the calling thread at several points in
        /// SetStyleEffect.
        /// </summary>
        private int SleepTime = 10;
        /// <summary>
        /// Applies effect In_StyleIndex in colour In_ColorValue to one area, or to all eight paths
        /// when In_AllArea is set. Bytes 0, 1 and 2 are red, green and blue, so at least three
        /// bytes are needed. Areas map to paths in reverse: area 0 is Path7, area 6 is Path1 and
        /// area 7 is Path_extend.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // An area above 7 returns at once, even when In_AllArea is set, because no storyboard
            // slot or path exists for it.
            if (In_Area > 7) return;

            // Storyboards from the previous effect are stopped first, so a per-area storyboard
            // cannot keep running under a newly applied style or fill. A single-area effect only
            // stops that area's storyboard; a whole-board effect stops them all.
            bool wholeBoard = In_AllArea || Animations
                || (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0 && !ItemStylesName[In_StyleIndex].Equals("Animations_Lighting"))
                || ItemStylesName[In_StyleIndex].Equals("Animation_CPUTemp") || ItemStylesName[In_StyleIndex].Equals("Animation_Music");
            // Example: In_AllArea false, In_Area 3, style 0 (Animation_Off) and Animations false
            // give wholeBoard false, so only Array_Storyboard[3] is stopped. With style 1
            // (Animations_Rainbow), wholeBoard is true and all eight slots are stopped.
            for (int i = 0; i < Array_Storyboard.Length; i++)
            {
                if (Array_Storyboard[i] != null && (wholeBoard || i == In_Area))
                    Array_Storyboard[i].Stop();
            }
            // Pure black (0, 0, 0) becomes a fully transparent fill instead of an opaque black
            // one; every other colour is opaque.
            byte alpha = 255;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
                alpha = 0;

            // Storyboard branch, reached by indices 1, 2, 3, 4, 9 and 17.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                Thread.Sleep(SleepTime);
                // Marquee, Meteor and Stack (indices 2, 3 and 4) repaint all eight paths in the
                // given colour before their storyboard starts. Rainbow and Lighting keep the
                // current fills.
                if (!ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow") && !ItemStylesName[In_StyleIndex].Equals("Animations_Lighting") && !ItemStylesName[In_StyleIndex].Equals("Animations_CPUTemp"))
                {
                    Path1.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path2.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path3.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path4.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path5.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path6.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path7.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path_extend.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                }

                // Animations_Lighting is the only storyboard effect that works per area: its
                // storyboards are named per area and kept in their own slots.
                if (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting"))
                {
                    // A running whole-board effect is cleared first. Every path ends up red with
                    // the Animation_NoAnimation style, and Animations drops to false so that later
                    // single-area calls stop only their own slot.
                    if (Animations)
                    {
                        Path1.Tag = "Stop";
                        Path2.Tag = "Stop";
                        Path3.Tag = "Stop";
                        Path4.Tag = "Stop";
                        Path5.Tag = "Stop";
                        Path6.Tag = "Stop";
                        Path7.Tag = "Stop";
                        Path_extend.Tag = "Stop";

                        Path1.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        Path2.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        Path3.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        Path4.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        Path5.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        Path6.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        Path7.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        Path_extend.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));

                        Path1.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                        Path2.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                        Path3.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                        Path4.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                        Path5.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                        Path6.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                        Path7.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                        Path_extend.Style = this.TryFindResource("Animation_NoAnimation") as Style;

                        Path1.Tag = "Start";
                        Path2.Tag = "Start";
                        Path3.Tag = "Start";
                        Path4.Tag = "Start";
                        Path5.Tag = "Start";
                        Path6.Tag = "Start";
                        Path7.Tag = "Start";
                        Path_extend.Tag = "Start";

                        Animations = false;
                    }

                    // All areas: each slot loads the key with its area number appended. For
                    // example, slot 2 loads "Animations_Lighting_2". A missing key leaves that
                    // slot null and nothing starts there.
                    if (In_AllArea)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            Array_Storyboard[i] = this.TryFindResource(ItemStylesName[In_StyleIndex] + "_" + i.ToString()) as Storyboard;
                            if (Array_Storyboard[i] != null)
                                Array_Storyboard[i].Begin();
                        }
                    }
                    else
                    {
                        // One area: the path for that area, found through the reverse mapping, has
                        // its Tag set to "Stop". This branch does not set it back to "Start".
                        switch (In_Area)
                        {
                            case 0:
                                Path7.Tag = "Stop";
                                break;
                            case 1:
                                Path6.Tag = "Stop";
                                break;
                            case 2:
                                Path5.Tag = "Stop";
                                break;
                            case 3:
                                Path4.Tag = "Stop";
                                break;
                            case 4:
                                Path3.Tag = "Stop";
                                break;
                            case 5:
                                Path2.Tag = "Stop";
                                break;
                            case 6:
                                Path1.Tag = "Stop";
                                break;
                            case 7:
                                Path_extend.Tag = "Stop";
                                break;
                        }
                        // Only this area's slot is replaced. The other slots keep their
                        // storyboards, which were not stopped above unless Animations was true at
                        // the start of the call.
                        Array_Storyboard[In_Area] = this.TryFindResource(ItemStylesName[In_StyleIndex] + "_" + In_Area.ToString()) as Storyboard;
                        if (Array_Storyboard[In_Area] != null)
                            Array_Storyboard[In_Area].Begin();
                    }

                }
                else
                {
                    // Every other storyboard effect covers the whole board. Its storyboard, for
                    // example "Animations_Marquee" for index 2, goes into slot 0 with no area
                    // suffix. Setting Animations makes the next call stop it and reset the paths.
                    Animations = true;
                    Array_Storyboard[0] = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                    if (Array_Storyboard[0] != null)
                        Array_Storyboard[0].Begin();
                }
            }
            else
            {
                // Style branch, reached by indices 0, 5 to 8 and 10 to 16. The Style is looked up
                // once and reused for every path that this call touches.
                StyleResource = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Style;

                // Performs the same reset as the Animations_Lighting branch, so that each path is
                // red with Animation_NoAnimation before the new style is applied.
                if (Animations)
                {
                    Path1.Tag = "Stop";
                    Path2.Tag = "Stop";
                    Path3.Tag = "Stop";
                    Path4.Tag = "Stop";
                    Path5.Tag = "Stop";
                    Path6.Tag = "Stop";
                    Path7.Tag = "Stop";
                    Path_extend.Tag = "Stop";

                    Path1.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    Path2.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    Path3.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    Path4.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    Path5.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    Path6.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    Path7.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    Path_extend.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));

                    Path1.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                    Path2.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                    Path3.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                    Path4.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                    Path5.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                    Path6.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                    Path7.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                    Path_extend.Style = this.TryFindResource("Animation_NoAnimation") as Style;

                    Path1.Tag = "Start";
                    Path2.Tag = "Start";
                    Path3.Tag = "Start";
                    Path4.Tag = "Start";
                    Path5.Tag = "Start";
                    Path6.Tag = "Start";
                    Path7.Tag = "Start";
                    Path_extend.Tag = "Start";

                    Animations = false;
                }

                // Animation_CPUTemp and Animation_Music (indices 10, 14 and 16) always cover all
                // eight paths whatever In_Area says. They also set Animations so the next call
                // resets the whole board. Animation_MusicPOP is not in this test and can still
                // target a single area.
                if (ItemStylesName[In_StyleIndex].Equals("Animation_CPUTemp") || ItemStylesName[In_StyleIndex].Equals("Animation_Music"))
                {
                    Animations = true;
                    In_AllArea = true;
                }

                if (In_AllArea)
                {
                    Path1.Tag = "Stop";
                    Path2.Tag = "Stop";
                    Path3.Tag = "Stop";
                    Path4.Tag = "Stop";
                    Path5.Tag = "Stop";
                    Path6.Tag = "Stop";
                    Path7.Tag = "Stop";
                    Path_extend.Tag = "Stop";

                    // Each path's Tag is already "Stop" when the calling thread sleeps here, and
                    // it stays so until the fills and styles have changed.
                    Thread.Sleep(SleepTime);
                    Path1.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path2.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path3.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path4.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path5.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path6.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path7.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path_extend.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                    // When the Style key is not found, the paths keep their previous styles and
                    // their Tags stay "Stop"; only the fills change.
                    if (StyleResource != null)
                    {
                        Path1.Style = StyleResource;
                        Path2.Style = StyleResource;
                        Path3.Style = StyleResource;
                        Path4.Style = StyleResource;
                        Path5.Style = StyleResource;
                        Path6.Style = StyleResource;
                        Path7.Style = StyleResource;
                        Path_extend.Style = StyleResource;

                        Path1.Tag = "Start";
                        Path2.Tag = "Start";
                        Path3.Tag = "Start";
                        Path4.Tag = "Start";
                        Path5.Tag = "Start";
                        Path6.Tag = "Start";
                        Path7.Tag = "Start";
                        Path_extend.Tag = "Start";
                    }

                }
                else
                {
                    // One area, using the same reverse mapping as the storyboard branch. Each case
                    // stops that area's storyboard and sets its fill. Only when the Style was
                    // found does it switch the Tag to "Stop", sleep, apply the style and switch
                    // the Tag back to "Start". For example, In_Area 4 with index 5 fills Path3 and
                    // gives it the Animation_Breathing style.
                    switch (In_Area)
                    {
                        case 0:
                            if (Array_Storyboard[In_Area] != null)
                                Array_Storyboard[In_Area].Stop();
                            Path7.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                Path7.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                Path7.Style = StyleResource;
                                Path7.Tag = "Start";
                            }
                            break;
                        case 1:
                            if (Array_Storyboard[In_Area] != null)
                                Array_Storyboard[In_Area].Stop();
                            Path6.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                Path6.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                Path6.Style = StyleResource;
                                Path6.Tag = "Start";
                            }
                            break;
                        case 2:
                            if (Array_Storyboard[In_Area] != null)
                                Array_Storyboard[In_Area].Stop();
                            Path5.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                Path5.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                Path5.Style = StyleResource;
                                Path5.Tag = "Start";
                            }
                            break;
                        case 3:
                            if (Array_Storyboard[In_Area] != null)
                                Array_Storyboard[In_Area].Stop();
                            Path4.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                Path4.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                Path4.Style = StyleResource;
                                Path4.Tag = "Start";
                            }
                            break;
                        case 4:
                            if (Array_Storyboard[In_Area] != null)
                                Array_Storyboard[In_Area].Stop();
                            Path3.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                Path3.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                Path3.Style = StyleResource;
                                Path3.Tag = "Start";
                            }
                            break;
                        case 5:
                            if (Array_Storyboard[In_Area] != null)
                                Array_Storyboard[In_Area].Stop();
                            Path2.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                Path2.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                Path2.Style = StyleResource;
                                Path2.Tag = "Start";
                            }
                            break;
                        case 6:
                            if (Array_Storyboard[In_Area] != null)
                                Array_Storyboard[In_Area].Stop();
                            Path1.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                Path1.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                Path1.Style = StyleResource;
                                Path1.Tag = "Start";
                            }
                            break;
                        case 7:
                            if (Array_Storyboard[In_Area] != null)
                                Array_Storyboard[In_Area].Stop();
                            Path_extend.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            if (StyleResource != null)
                            {
                                Path_extend.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                Path_extend.Style = StyleResource;
                                Path_extend.Tag = "Start";
                            }
                            break;
                        // A negative area matches no case, so nothing is painted.
                        default:
                            break;
                    }
                }

            }
        }
    }
}
