/*
 * Drives a WPF panel that previews lighting effects on twelve shapes and shows hover and selection
 * feedback for eleven radio buttons. Each button's Checked, MouseEnter and MouseLeave event writes
 * the button's index into a MainData field and then invokes a callback supplied from outside; the
 * public SetCheckedStyle, SetMouseEnterStyle and SetMouseLeaveStyle methods read those same fields
 * to change rectangle opacities. SetStyleEffect maps a style index to a resource name. Names
 * beginning with "Animations" are started as Storyboard resources, and other names are applied as
 * a Style to the shapes along with a fill colour. Storyboards and the Animations flag persist
 * between calls, so every call first stops what the previous one started.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace UC_Dynamic.Animation_MB
{
    public partial class UC_Panel_7B77_1_X470 : UserControl
    {
        /// <summary>
        /// One storyboard slot per area 0..10. Lighting keeps a storyboard per area here, and the
        /// other storyboard effects use slot 0 only; SetStyleEffect stops every non-null slot on
        /// entry.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[11];

        /// <summary>
        /// Set when a whole-panel storyboard or a CPU-temperature or music style was last applied.
        /// The next Lighting or Style call sees it, resets all twelve shapes to red with the
        /// Animation_NoAnimation style, and clears it.
        /// </summary>
        private bool Animations;

        /// <summary>
        /// Highlight rectangles Rect1..Rect12, indexed 0..11. Index i is dimmed by the hover and
        /// leave handlers for radio button i.
        /// </summary>
        private List<Rectangle> listRest = new List<Rectangle>();

        /// <summary>
        /// Stores the checked button's index, parsed back from the Tag string the constructor set,
        /// and hands control to CheckedCallback. The callback is invoked without a null check, so
        /// it must be assigned before any button can be checked.
        /// </summary>
        private void UC_Panel_7B77_1_X470_Checked(object sender, RoutedEventArgs e)
        {
            MainData.iCheckedCallBackIndex = Convert.ToInt32(((RadioButton)sender).Tag);
            CheckedCallback();
        }

        /// <summary>
        /// Same pattern for leaving a button, using iLeaveCallBackIndex and MouseLeaveCallback.
        /// </summary>
        private void UC_Panel_7B77_1_X470_MouseLeave(object sender, MouseEventArgs e)
        {
            MainData.iLeaveCallBackIndex = Convert.ToInt32(((RadioButton)sender).Tag);
            MouseLeaveCallback();
        }

        /// <summary>
        /// Same pattern for entering a button, using iEnterCallBackIndex and MouseEnterCallback.
        /// </summary>
        private void UC_Panel_7B77_1_X470_MouseEnter(object sender, MouseEventArgs e)
        {
            MainData.iEnterCallBackIndex = Convert.ToInt32(((RadioButton)sender).Tag);
            MouseEnterCallback();
        }

        /// <summary>
        /// Dims the hovered button's rectangle to 0.2 opacity, for example index 3 sets Rect4 to
        /// 0.2.
        /// </summary>
        public void SetMouseEnterStyle()
        {
            // Only indices 0..6 are styled, and larger indices leave every rectangle unchanged.
            if (MainData.iEnterCallBackIndex > 6)
                return;

            listRest[MainData.iEnterCallBackIndex].Opacity = 0.2;
            if (MainData.iEnterCallBackIndex == 10)
                listRest[11].Opacity = 0.2;
            if (MainData.iEnterCallBackIndex == 11)
                listRest[10].Opacity = 0.2;
        }

        /// <summary>
        /// Restores the rectangle of the button just left. A checked button keeps a faint 0.1
        /// opacity and an unchecked one goes fully transparent.
        /// </summary>
        public void SetMouseLeaveStyle()
        {
            if (MainData.iLeaveCallBackIndex > 6)
                return;

            // IsChecked is a nullable bool; .Value is read directly here.
            if (listRadio[MainData.iLeaveCallBackIndex].IsChecked.Value)
            {
                listRest[MainData.iLeaveCallBackIndex].Opacity = 0.1;
                if (MainData.iLeaveCallBackIndex == 10)
                    listRest[11].Opacity = 0.1;
                if (MainData.iLeaveCallBackIndex == 11)
                    listRest[10].Opacity = 0.1;
            }
            else
            {
                listRest[MainData.iLeaveCallBackIndex].Opacity = 0.0;
                if (MainData.iLeaveCallBackIndex == 10)
                    listRest[11].Opacity = 0.0;
                if (MainData.iLeaveCallBackIndex == 11)
                    listRest[10].Opacity = 0.0;
            }
        }

        /// <summary>
        /// Marks the button at iCheckedCallBackIndex as checked and hides all twelve rectangles.
        /// Indices above 6 are ignored, as in the hover methods.
        /// </summary>
        public void SetCheckedStyle()
        {
            if (MainData.iCheckedCallBackIndex > 6)
                return;

            // When the button is already checked, as it is when reached from its own Checked
            // event, assigning true does not change the property and raises no further Checked
            // event.
            listRadio[MainData.iCheckedCallBackIndex].IsChecked = true;
            // Every rectangle is cleared, including the one for the newly checked button, so a
            // selection shows no hover highlight until the pointer moves again.
            foreach (var item in listRest)
                item.Opacity = 0.0;
        }

        /// <summary>
        /// The eleven radio buttons in area order. A button's position in this list is its Tag and
        /// the index written to MainData.
        /// </summary>
        private List<RadioButton> listRadio = new List<RadioButton>();

        /// <summary>
        /// Wires the named XAML elements into the two index lists after InitializeComponent has
        /// created them, then attaches the three handlers to each button.
        /// </summary>
        public UC_Panel_7B77_1_X470()
        {
            InitializeComponent();

            // Twelve rectangles are added against eleven buttons, so listRest[11] (Rect12) has no
            // button of its own.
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
            listRest.Add(Rect11);
            listRest.Add(Rect12);

            // The order here fixes each button's index: IOCover1 is 0 and Extend is 10.
            listRadio.Add(IOCover1);
            listRadio.Add(IOCover2);
            listRadio.Add(MysticLight1);
            listRadio.Add(MysticLight2);
            listRadio.Add(UC_Mystic_Light);
            listRadio.Add(MysticLight4);
            listRadio.Add(MysticLight5);
            listRadio.Add(MysticLight6);
            listRadio.Add(MysticLight7);
            listRadio.Add(MysticLight8);
            listRadio.Add(Extend);

            for (int i = 0; i < listRadio.Count; i++)
            {
                // The index is stored as a string, and the handlers turn it back into an int with
                // Convert.ToInt32.
                listRadio[i].Tag = i.ToString();
                listRadio[i].MouseEnter += UC_Panel_7B77_1_X470_MouseEnter;
                listRadio[i].MouseLeave += UC_Panel_7B77_1_X470_MouseLeave;
                listRadio[i].Checked += UC_Panel_7B77_1_X470_Checked;
            }
        }

        /// <summary>
        /// Milliseconds the calling thread is blocked between stopping one effect and starting the
        /// next. Because the calls touch WPF elements, this is the UI thread.
        /// </summary>
        private int SleepTime = 10;

        /// <summary>
        /// Resource names looked up by In_StyleIndex, valid 0..17. Several indices share a name,
        /// for example 12, 13 and 15 all resolve to "Animation_MusicPOP", and 1 and 17 both resolve
        /// to "Animations_Rainbow". The "Animations" prefix (with an s) chooses the storyboard path
        /// in SetStyleEffect, and every other name is looked up as a Style.
        /// </summary>
        private string[] ItemStylesName = new string[]
        {
            "Animation_Off", "Animations_Rainbow",
            "Animations_Marquee", "Animations_Meteor",
            "Animations_Stack", "Animation_Breathing",
            "Animation_Flashing", "Animation_Doubleflashing",
            "Animation_NoAnimation", "Animations_Lighting",
            "Animation_CPUTemp", "Animation_Random",
            "Animation_MusicPOP", "Animation_MusicPOP",
            "Animation_Music","Animation_MusicPOP",
            "Animation_Music","Animations_Rainbow"
        };

        /// <summary>
        /// The Style most recently found for a non-storyboard effect. It is null when the lookup
        /// fails or the resource is not a Style, and then shapes get a fill but no style.
        /// </summary>
        private Style StyleResource;

        /// <summary>
        /// Hides every highlight rectangle and unchecks every radio button. Unchecking raises no
        /// Checked event, so no callback runs.
        /// </summary>
        public void ClearAllRect()
        {
            foreach (var item in listRest)
                item.Opacity = 0.0;

            foreach (var item in listRadio)
                item.IsChecked = false;
        }

        /// <summary>
        /// Applies effect In_StyleIndex with colour In_ColorValue (at least three bytes, read as R,
        /// G, B) either to the whole panel or to one area 0..10, where area 10 covers both extend
        /// shapes. Running storyboards are stopped first. Storyboard effects then return early, and
        /// style effects fall through to the shape updates at the end.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea,int In_Area,int In_StyleIndex,byte[] In_ColorValue)
        {
            // Areas above 10 have no shape or storyboard slot, so the call does nothing, not even
            // stopping running storyboards.
            if (In_Area > 10)
                return;

            // Stops every storyboard left from earlier calls, so at most the effect started by
            // this call is running when it returns.
            for (int i = 0; i < Array_Storyboard.Length; i++)
                if (Array_Storyboard[i] != null)
                    Array_Storyboard[i].Stop();

            // Pure black is treated as off: RGB 0,0,0 gives a fully transparent brush, while any
            // other triple, for example 0,0,255, is drawn opaque.
            byte alpha = 255;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
                alpha = 0;

            // The prefix must sit at position 0, so "Animations_Marquee" matches and
            // "Animation_Breathing" does not.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                // Pauses briefly after the storyboards were stopped and before new fills are set.
                Thread.Sleep(SleepTime);
                // Rainbow and Lighting keep their current fills. Every other storyboard effect
                // first paints all twelve shapes with the requested colour.
                if (!ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow") && 
                    !ItemStylesName[In_StyleIndex].Equals("Animations_Lighting") &&
                    !ItemStylesName[In_StyleIndex].Equals("Animations_CPUTemp"))
                {
                    Path1.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path2.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path3.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path4.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path5.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path6.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path7.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path8.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    path9.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    path10.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path_extend1.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path_extend2.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                }

                // Lighting is the only storyboard effect driven per area, with one resource per
                // area named "Animations_Lighting_<area>".
                if (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting"))
                {
                    // After a whole-panel effect, every shape is returned to a neutral red fill
                    // with the no-animation style before the per-area storyboards take over.
                    if (Animations)
                    {
                        // Tags go to "Stop" before the style swap and back to "Start" after it,
                        // the same bracket this method uses wherever it replaces a style.
                        Path1.Tag = "Stop";
                        Path2.Tag = "Stop";
                        Path3.Tag = "Stop";
                        Path4.Tag = "Stop";
                        Path5.Tag = "Stop";
                        Path6.Tag = "Stop";
                        Path7.Tag = "Stop";
                        Path8.Tag = "Stop";
                        path9.Tag = "Stop";
                        path10.Tag = "Stop";
                        Path_extend1.Tag = "Stop";
                        Path_extend2.Tag = "Stop";

                        Path1.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        Path2.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        Path3.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        Path4.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        Path5.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        Path6.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        Path7.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        Path8.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        path9.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        path10.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        Path_extend1.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        Path_extend2.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));

                        Path1.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path2.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path3.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path4.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path5.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path6.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path7.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path8.Style = TryFindResource("Animation_NoAnimation") as Style;
                        path9.Style = TryFindResource("Animation_NoAnimation") as Style;
                        path10.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path_extend1.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path_extend2.Style = TryFindResource("Animation_NoAnimation") as Style;

                        Path1.Tag = "Start";
                        Path2.Tag = "Start";
                        Path3.Tag = "Start";
                        Path4.Tag = "Start";
                        Path5.Tag = "Start";
                        Path6.Tag = "Start";
                        Path7.Tag = "Start";
                        Path8.Tag = "Start";
                        path9.Tag = "Start";
                        path10.Tag = "Start";
                        Path_extend1.Tag = "Start";
                        Path_extend2.Tag = "Start";

                        // Cleared so the reset runs once per switch away from a whole-panel
                        // effect.
                        Animations = false;
                    }

                    // For the whole panel, all eleven per-area storyboards are looked up afresh
                    // and started. A missing resource leaves its slot null and that area without
                    // animation.
                    if (In_AllArea)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            Array_Storyboard[i] = TryFindResource(
                                ItemStylesName[In_StyleIndex] + "_" + i.ToString()) as Storyboard;

                            if (Array_Storyboard[i] != null)
                                Array_Storyboard[i].Begin();
                        }
                        // Returns before the single-area lookup below, which would otherwise start
                        // one area's storyboard a second time.
                        return;
                    }
                    else
                        switch (In_Area)
                        {
                            // The area-to-shape mapping runs in reverse, so area 0 is path10 and
                            // area 9 is Path1. Only the chosen shape's Tag is set to "Stop", and
                            // the other shapes keep their state.
                            case 0:
                                path10.Tag = "Stop";
                                break;
                            case 1:
                                path9.Tag = "Stop";
                                break;
                            case 2:
                                Path8.Tag = "Stop";
                                break;
                            case 3:
                                Path7.Tag = "Stop";
                                break;
                            case 4:
                                Path6.Tag = "Stop";
                                break;
                            case 5:
                                Path5.Tag = "Stop";
                                break;
                            case 6:
                                Path4.Tag = "Stop";
                                break;
                            case 7:
                                Path3.Tag = "Stop";
                                break;
                            case 8:
                                Path2.Tag = "Stop";
                                break;
                            case 9:
                                Path1.Tag = "Stop";
                                break;
                            case 10:
                                Path_extend1.Tag = "Stop";
                                Path_extend2.Tag = "Stop";
                                break;
                        }

                    // Replaces this area's slot with its Lighting storyboard, for example area 4
                    // loads "Animations_Lighting_4". In_Area must be 0..10 here because it indexes
                    // the array directly.
                    Array_Storyboard[In_Area] = TryFindResource(
                                ItemStylesName[In_StyleIndex]+"_"+In_Area.ToString()) as Storyboard;
                    if (Array_Storyboard[In_Area] != null)
                        Array_Storyboard[In_Area].Begin();
                    return;
                }
                else
                {
                    // Recorded so the next Lighting or Style call resets the shapes this
                    // storyboard has animated.
                    Animations = true;
                    // Non-Lighting storyboards cover the whole panel and always use slot 0,
                    // whatever In_AllArea and In_Area say.
                    Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                    if (Array_Storyboard[0] != null)
                        Array_Storyboard[0].Begin();
                    return;
                }
            }

            // Reached only for names without the "Animations" prefix. The lookup result is kept in
            // the field for the per-shape code below.
            StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;

            // Identical reset to the one in the Lighting branch, so a style never starts on top of
            // shapes left by a whole-panel effect.
            if (Animations)
            {
                Path1.Tag = "Stop";
                Path2.Tag = "Stop";
                Path3.Tag = "Stop";
                Path4.Tag = "Stop";
                Path5.Tag = "Stop";
                Path6.Tag = "Stop";
                Path7.Tag = "Stop";
                Path8.Tag = "Stop";
                path9.Tag = "Stop";
                path10.Tag = "Stop";
                Path_extend1.Tag = "Stop";
                Path_extend2.Tag = "Stop";

                Path1.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                Path2.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                Path3.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                Path4.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                Path5.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                Path6.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                Path7.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                Path8.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                path9.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                path10.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                Path_extend1.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                Path_extend2.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));

                Path1.Style = TryFindResource("Animation_NoAnimation") as Style;
                Path2.Style = TryFindResource("Animation_NoAnimation") as Style;
                Path3.Style = TryFindResource("Animation_NoAnimation") as Style;
                Path4.Style = TryFindResource("Animation_NoAnimation") as Style;
                Path5.Style = TryFindResource("Animation_NoAnimation") as Style;
                Path6.Style = TryFindResource("Animation_NoAnimation") as Style;
                Path7.Style = TryFindResource("Animation_NoAnimation") as Style;
                Path8.Style = TryFindResource("Animation_NoAnimation") as Style;
                path9.Style = TryFindResource("Animation_NoAnimation") as Style;
                path10.Style = TryFindResource("Animation_NoAnimation") as Style;
                Path_extend1.Style = TryFindResource("Animation_NoAnimation") as Style;
                Path_extend2.Style = TryFindResource("Animation_NoAnimation") as Style;

                Path1.Tag = "Start";
                Path2.Tag = "Start";
                Path3.Tag = "Start";
                Path4.Tag = "Start";
                Path5.Tag = "Start";
                Path6.Tag = "Start";
                Path7.Tag = "Start";
                Path8.Tag = "Start";
                path9.Tag = "Start";
                path10.Tag = "Start";
                Path_extend1.Tag = "Start";
                Path_extend2.Tag = "Start";

                Animations = false;
            }

            // CPU-temperature and music styles always cover the whole panel. Setting the flag
            // makes the next call reset the shapes before applying its own effect.
            if (ItemStylesName[In_StyleIndex].Equals("Animation_CPUTemp") || 
                ItemStylesName[In_StyleIndex].Equals("Animation_Music"))
            {
                Animations = true;
                In_AllArea = true;
            }

            // Every shape is stopped, repainted and restyled together. When StyleResource is null,
            // the fills still change but all Tags stay at "Stop".
            if (In_AllArea)
            {
                Path1.Tag = "Stop";
                Path2.Tag = "Stop";
                Path3.Tag = "Stop";
                Path4.Tag = "Stop";
                Path5.Tag = "Stop";
                Path6.Tag = "Stop";
                Path7.Tag = "Stop";
                Path8.Tag = "Stop";
                path9.Tag = "Stop";
                path10.Tag = "Stop";
                Path_extend1.Tag = "Stop";
                Path_extend2.Tag = "Stop";
                // The pause falls between stopping the shapes and changing their fill and style.
                Thread.Sleep(SleepTime);

                Path1.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                Path2.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                Path3.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                Path4.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                Path5.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                Path6.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                Path7.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                Path8.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                path9.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                path10.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                Path_extend1.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                Path_extend2.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                if(StyleResource!=null)
                {
                    Path1.Style = StyleResource;
                    Path2.Style = StyleResource;
                    Path3.Style = StyleResource;
                    Path4.Style = StyleResource;
                    Path5.Style = StyleResource;
                    Path6.Style = StyleResource;
                    Path7.Style = StyleResource;
                    Path8.Style = StyleResource;
                    path9.Style = StyleResource;
                    path10.Style = StyleResource;
                    Path_extend1.Style = StyleResource;
                    Path_extend2.Style = StyleResource;

                    Path1.Tag = "Start";
                    Path2.Tag = "Start";
                    Path3.Tag = "Start";
                    Path4.Tag = "Start";
                    Path5.Tag = "Start";
                    Path6.Tag = "Start";
                    Path7.Tag = "Start";
                    Path8.Tag = "Start";
                    path9.Tag = "Start";
                    path10.Tag = "Start";
                    Path_extend1.Tag = "Start";
                    Path_extend2.Tag = "Start";
                }
            }
            else
                if (In_Area > -1)
            {
                // Only this area's slot is stopped again, because every slot was already stopped
                // on entry. With In_AllArea false and In_Area -1, no shape changes at all.
                if(Array_Storyboard[In_Area]!=null)
                    Array_Storyboard[In_Area].Stop();

                // Area 0 maps to path10 and area 1 to path9, as in the lighting branch. Areas 2..9
                // map to Path8 down to Path1. Any other value, in practice 10, maps to both extend
                // paths together.
                switch (In_Area)
                {
                    // Each case sets the fill even when no style was found. With a style it
                    // follows the Stop, pause, restyle, Start order. For example, area 3 with
                    // style index 5 and colour 0,0,255 paints Path7 opaque blue and gives it the
                    // Animation_Breathing style, if that resource is found.
                    case 1:
                        path9.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource != null)
                        {
                            path9.Tag = "Stop";
                            Thread.Sleep(SleepTime);
                            path9.Style = StyleResource;
                            path9.Tag = "Start";
                        }
                        break;
                    case 0:
                        path10.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource != null)
                        {
                            path10.Tag = "Stop";
                            Thread.Sleep(SleepTime);
                            path10.Style = StyleResource;
                            path10.Tag = "Start";
                        }
                        break;
                    case 2:
                        Path8.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource != null)
                        {
                            Path8.Tag = "Stop";
                            Thread.Sleep(SleepTime);
                            Path8.Style = StyleResource;
                            Path8.Tag = "Start";
                        }
                        break;
                    case 3:
                        Path7.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource != null)
                        {
                            Path7.Tag = "Stop";
                            Thread.Sleep(SleepTime);
                            Path7.Style = StyleResource;
                            Path7.Tag = "Start";
                        }
                        break;
                    case 4:
                        Path6.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource != null)
                        {
                            Path6.Tag = "Stop";
                            Thread.Sleep(SleepTime);
                            Path6.Style = StyleResource;
                            Path6.Tag = "Start";
                        }
                        break;
                    case 5:
                        Path5.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource != null)
                        {
                            Path5.Tag = "Stop";
                            Thread.Sleep(SleepTime);
                            Path5.Style = StyleResource;
                            Path5.Tag = "Start";
                        }
                        break;
                    case 6:
                        Path4.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource != null)
                        {
                            Path4.Tag = "Stop";
                            Thread.Sleep(SleepTime);
                            Path4.Style = StyleResource;
                            Path4.Tag = "Start";
                        }
                        break;
                    case 7:
                        Path3.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource != null)
                        {
                            Path3.Tag = "Stop";
                            Thread.Sleep(SleepTime);
                            Path3.Style = StyleResource;
                            Path3.Tag = "Start";
                        }
                        break;
                    case 8:
                        Path2.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource != null)
                        {
                            Path2.Tag = "Stop";
                            Thread.Sleep(SleepTime);
                            Path2.Style = StyleResource;
                            Path2.Tag = "Start";
                        }
                        break;
                    case 9:
                        Path1.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource != null)
                        {
                            Path1.Tag = "Stop";
                            Thread.Sleep(SleepTime);
                            Path1.Style = StyleResource;
                            Path1.Tag = "Start";
                        }
                        break;
                    // The two extend shapes are changed as one area, with a single shared pause.
                    default:
                        Path_extend1.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Path_extend2.Fill = new SolidColorBrush(Color.FromArgb(alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        if (StyleResource != null)
                        {
                            Path_extend1.Tag = "Stop";
                            Path_extend2.Tag = "Stop";
                            Thread.Sleep(SleepTime);
                            Path_extend1.Style = StyleResource;
                            Path_extend2.Style = StyleResource;
                            Path_extend1.Tag = "Start";
                            Path_extend2.Tag = "Start";
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Invoked by the MouseEnter handler right after MainData.iEnterCallBackIndex is written.
        /// Its return value is ignored.
        /// </summary>
        public Func<object> MouseEnterCallback { get; set; }

        /// <summary>
        /// Invoked by the MouseLeave handler right after MainData.iLeaveCallBackIndex is written.
        /// Its return value is ignored.
        /// </summary>
        public Func<object> MouseLeaveCallback { get; set; }

        /// <summary>
        /// Invoked by the Checked handler right after MainData.iCheckedCallBackIndex is written. It
        /// is also reached when code sets a button's IsChecked to true.
        /// </summary>
        public Func<object> CheckedCallback { get; set; }
    }
}
