/*
 * Drives a WPF panel that shows five selectable lighting zones and previews lighting effects on
 * three board areas. Each radio button is paired by list position with a highlight rectangle.
 * Mouse and checked events store that button's index in a MainData field and then invoke a
 * callback the caller supplies. The public Set*Style methods later read those same fields to
 * change rectangle opacity. SetStyleEffect turns a style index into a resource name and either
 * runs storyboards kept in a three-slot array or applies a Style and fill colour to Path1, Path2
 * and Path3, using the Animations flag to reset those paths between effects.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Input;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Threading;

namespace UC_Dynamic.Animation_MB
{
    /// <summary>
    /// UC_Panel_7C37_2 Ū
    /// </summary>
    public partial class UC_Panel_7C37_1_X570 : UserControl
    {
        /// <summary>
        /// True after SetStyleEffect has started a whole-board storyboard or a music style; the
        /// next style or Lighting call then stops the storyboards and puts the three paths back to
        /// opaque red with the Animation_NoAnimation style.
        /// </summary>
        private Boolean Animations;

        /// <summary>
        /// Style looked up by name on each non-storyboard call of SetStyleEffect; it stays null
        /// when the resource is missing, and then the paths keep their old style.
        /// </summary>
        private Style StyleResource;

        private Func<Object> mouse_enter_Callback;

        private Func<Object> mouse_leave_Callback;

        private Func<Object> checked_Callback;

        /// <summary>
        /// One storyboard slot per area index 0 to 2; slot 0 also holds the whole-board storyboard
        /// started for names beginning with "Animations".
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[3];

        /// <summary>
        /// Highlight rectangles, index-aligned with listRadio, so index i of one list always refers
        /// to the zone at index i of the other.
        /// </summary>
        private List<Rectangle> listRest = new List<Rectangle>();

        private List<RadioButton> listRadio = new List<RadioButton>();

        /// <summary>
        /// Milliseconds the calling thread blocks before some fill and style changes; on the UI
        /// thread this stalls rendering for that time.
        /// </summary>
        private int SleepTime = 10;

        /// <summary>
        /// Style index lookup used by SetStyleEffect: indices 0 to 15 are the motherboard names and
        /// 16 to 29 the CORSAIR names, so an index outside 0 to 29 throws. Names starting with
        /// "Animations" take the storyboard path; the rest are Style resources.
        /// </summary>
        private String[] ItemStylesName = new String[] {
            #region Motherboard
            "Animation_Off",
            "Animations_ColorRing",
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
            #endregion

            #region CORSAIR
            "Animations_Planetary",
            "Animations_DoubleMeteor",
            "Animations_Energy",
            "Animations_JCORSAIR_Blink",
            "Animations_JCORSAIR_Clock",
            "Animations_JCORSAIR_ColorPulse",
            "Animations_JCORSAIR_ColorShift",
            "Animations_JCORSAIR_ColorWave",
            "Animations_JCORSAIR_Marquee",
            "Animations_JCORSAIR_RainbowWave",
            "Animations_JCORSAIR_Visor",
            "Animations_RainbowFlashing",
            "Animations_RainbowDoubleflashing",
            "Animations_ColorRing"
            #endregion
        };

        /// <summary>
        /// Ū
        /// </summary>
        public UC_Panel_7C37_1_X570()
        {
            InitializeComponent();

            // Order matters: Rect1 to Rect5 must line up with the radio buttons added below, as
            // the Set*Style methods index both lists with the same number.
            this.listRest.Add(Rect1);
            this.listRest.Add(Rect2);
            this.listRest.Add(Rect3);
            this.listRest.Add(Rect4);
            this.listRest.Add(Rect5);

            this.listRadio.Add(MysticLight);
            this.listRadio.Add(JRGB1);
            this.listRadio.Add(JRGB2);
            this.listRadio.Add(JRAINBOW1);
            this.listRadio.Add(JRAINBOW2);

            for (int i = 0; i < listRadio.Count; i++)
            {
                // The Tag holds the list position as text, which the mouse handlers convert back
                // to the index; for these five buttons it matches the index the Checked handler
                // derives from the name.
                this.listRadio[i].Tag = i.ToString();

              // Each handler invokes its callback directly, so MouseEnterCallback,
              // MouseLeaveCallback and CheckedCallback must be assigned before the buttons receive
              // input, or Invoke on null throws.
              this.listRadio[i].MouseEnter += this.UC_Panel_7C37_1_X570_MouseEnter;
              this.listRadio[i].MouseLeave += this.UC_Panel_7C37_1_X570_MouseLeave;
              this.listRadio[i].Checked += this.UC_Panel_7C37_1_X570_Checked;
            }
        }

        private void UC_Panel_7C37_1_X570_Checked(Object sender, RoutedEventArgs e)
        {
            // Maps the button name to the same index 0 to 4 it holds in listRadio; a sender with
            // any other name sets nothing and invokes nothing.
            switch (((RadioButton)sender).Name)
            {
                case "MysticLight":
                    MainData.iCheckedCallBackIndex = 0;
                    CheckedCallback.Invoke();
                    break;

                case "JRGB1":
                    MainData.iCheckedCallBackIndex = 1;
                    CheckedCallback.Invoke();
                    break;

                case "JRGB2":
                    MainData.iCheckedCallBackIndex = 2;
                    CheckedCallback.Invoke();
                    break;

                case "JRAINBOW1":
                    MainData.iCheckedCallBackIndex = 3;
                    CheckedCallback.Invoke();
                    break;

                case "JRAINBOW2":
                    MainData.iCheckedCallBackIndex = 4;
                    CheckedCallback.Invoke();
                    break;
            }
        }

        private void UC_Panel_7C37_1_X570_MouseLeave(Object sender, MouseEventArgs e)
        {
            // The index is written before the callback runs so that SetMouseLeaveStyle, if called
            // from it, reads this button's position.
            MainData.iLeaveCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            MouseLeaveCallback.Invoke();
        }

        private void UC_Panel_7C37_1_X570_MouseEnter(Object sender, MouseEventArgs e)
        {
            // Same handshake as the leave handler: the stored index is what SetMouseEnterStyle
            // reads.
            MainData.iEnterCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            MouseEnterCallback.Invoke();
        }

        public void SetMouseEnterStyle()
        {
            // Hover shows the paired rectangle at 0.2 opacity, brighter than the 0.1 used for a
            // checked zone after the pointer leaves.
            listRest[MainData.iEnterCallBackIndex].Opacity = 0.2;
        }

        public void SetMouseLeaveStyle()
        {
            // A checked zone keeps a faint 0.1 highlight when the pointer leaves; an unchecked one
            // goes fully transparent.
            if (listRadio[MainData.iLeaveCallBackIndex].IsChecked.Value == true)
                listRest[MainData.iLeaveCallBackIndex].Opacity = 0.1;
            else
                listRest[MainData.iLeaveCallBackIndex].Opacity = 0;
        }

        public void SetCheckedStyle()
        {
            // All rectangles are cleared after checking, so a checked zone shows no highlight
            // until the pointer leaves it and SetMouseLeaveStyle applies 0.1.
            listRadio[MainData.iCheckedCallBackIndex].IsChecked = true;

            foreach (Rectangle rect in listRest)
                rect.Opacity = 0;
        }

        /// <summary>
        /// Ū
        /// </summary>
        public Func<Object> MouseEnterCallback { get => mouse_enter_Callback; set => mouse_enter_Callback = value; }

        /// <summary>
        /// Ū
        /// </summary>
        public Func<Object> MouseLeaveCallback { get => mouse_leave_Callback; set => mouse_leave_Callback = value; }

        /// <summary>
        /// ]w
        /// </summary>
        public Func<Object> CheckedCallback { get => checked_Callback; set => checked_Callback = value; }

        /// <summary>
        /// Resets the panel to no highlight and no checked zone; the storyboards and path styles
        /// are left as they are.
        /// </summary>
        public void ClearAllRect()
        {
            foreach (Rectangle rect in listRest)
                rect.Opacity = 0;

            foreach (RadioButton rad in listRadio)
                rad.IsChecked = false;
        }

        public void SetStyleEffect(Boolean In_AllArea, Int32 In_Area, Int32 In_StyleIndex, Byte[] In_ColorValue)
        {
            // Areas above 2 have no storyboard slot or path, so the call is ignored before any
            // state changes.
            if (In_Area > 2) return;

#region  ]w__ C
            // Pure black is treated as off: for {0,0,0} the alpha becomes 0 and every fill below
            // is transparent, while {255,0,0} stays opaque red.
            Byte My_Alpha = 255;
            if (In_ColorValue[0] == 0 & In_ColorValue[1] == 0 & In_ColorValue[2] == 0)
                My_Alpha = 0;
            // The Animation element is hidden by default; only the whole-board storyboard branch
            // near the end shows it again.
            Animation.Visibility = Visibility.Hidden;
#endregion

#region ]w_ ʵe
            // A name starting with "Animations" selects the storyboard path; "Animation_" names
            // fall to the Style path below.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                // Pauses the caller for SleepTime milliseconds before the storyboard work starts.
                Thread.Sleep(SleepTime);
                // These names get no recolouring here; only Meteor, Stack, Energy and
                // JCORSAIR_Marquee take the chosen colour, and any other "Animations" name falls
                // through the switch unchanged.
                if (ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow")
                  || ItemStylesName[In_StyleIndex].Equals("Animations_Lighting")
                  || ItemStylesName[In_StyleIndex].Equals("Animations_ColorRing")
                  || ItemStylesName[In_StyleIndex].Equals("Animations_Planetary")
                  || ItemStylesName[In_StyleIndex].Equals("Animations_DoubleMeteor")
                  || ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Blink")
                  || ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Clock")
                  || ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorPulse")
                  || ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorShift")
                  || ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorWave")
                  || ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_RainbowWave")
                  || ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Visor"))
                {

                }
                else
                    switch (ItemStylesName[In_StyleIndex])
                {
                    // Each recoloured effect paints its own three named elements with the same
                    // ARGB brush, so black input hides them.
                    case "Animations_Meteor":
                            this.Path7.Fill = new SolidColorBrush(Color.FromArgb((Byte)My_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Path8.Fill = new SolidColorBrush(Color.FromArgb((Byte)My_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Path9.Fill = new SolidColorBrush(Color.FromArgb((Byte)My_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;

                    case "Animations_Stack":
                            this.Path46.Fill = new SolidColorBrush(Color.FromArgb((Byte)My_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Path47.Fill = new SolidColorBrush(Color.FromArgb((Byte)My_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Path48.Fill = new SolidColorBrush(Color.FromArgb((Byte)My_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;

                    case "Animations_Energy":
                            this.Energy1_1.Fill = new SolidColorBrush(Color.FromArgb((Byte)My_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Energy1_2.Fill = new SolidColorBrush(Color.FromArgb((Byte)My_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            this.Energy1_3.Fill = new SolidColorBrush(Color.FromArgb((Byte)My_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;

                    case "Animations_JCORSAIR_Marquee":
                        this.Path31.Fill = new SolidColorBrush(Color.FromArgb((Byte)My_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.Path32.Fill = new SolidColorBrush(Color.FromArgb((Byte)My_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.Path33.Fill = new SolidColorBrush(Color.FromArgb((Byte)My_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                }


                // Lighting runs per area with storyboards named like "Animations_Lighting_0" to
                // "_2", unlike the single whole-board storyboard used in the final branch.
                if (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting") || ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow"))
                {
                    // Clears a previous whole-board or music effect first, so its storyboards and
                    // styles do not keep running under the per-area storyboards.
                    if (Animations)
                    {
                        for (Int32 index = 0; index < this.Array_Storyboard.Length; index++)
                        {
                            if (this.Array_Storyboard[index] != null) this.Array_Storyboard[index].Stop();
                        }

                        this.Path1.Tag = "Stop";
                        this.Path2.Tag = "Stop";
                        this.Path3.Tag = "Stop";

                        // The reset fill is opaque red (ARGB 255,255,0,0), paired with the
                        // Animation_NoAnimation style.
                        this.Path1.Fill = new SolidColorBrush(Color.FromArgb((Byte)255, (Byte)255, (Byte)0, (Byte)0));
                        this.Path2.Fill = new SolidColorBrush(Color.FromArgb((Byte)255, (Byte)255, (Byte)0, (Byte)0));
                        this.Path3.Fill = new SolidColorBrush(Color.FromArgb((Byte)255, (Byte)255, (Byte)0, (Byte)0));
                        this.Path1.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                        this.Path2.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                        this.Path3.Style = this.TryFindResource("Animation_NoAnimation") as Style;

                        this.Path1.Tag = "Start";
                        this.Path2.Tag = "Start";
                        this.Path3.Tag = "Start";

                        Animations = false;
                    }

                    // For all areas every slot is reloaded; a missing resource leaves that slot
                    // null and nothing starts for it.
                    if (In_AllArea)
                    {
                        for (Int32 index = 0; index < this.Array_Storyboard.Length; index++)
                        {
                            this.Array_Storyboard[index] = this.TryFindResource(ItemStylesName[In_StyleIndex] + "_" + index.ToString()) as Storyboard;
                            if (this.Array_Storyboard[index] != null) this.Array_Storyboard[index].Begin();
                        }
                    }
                    else
                    {
                        // Areas map to paths out of order: area 0 is Path2, area 1 is Path1 and
                        // area 2 is Path3.
                        switch (In_Area)
                        {
                            case 0: this.Path2.Tag = "Stop"; break;
                            case 1: this.Path1.Tag = "Stop"; break;
                            case 2: this.Path3.Tag = "Stop"; break;
                        }

                        // Example: In_Area 1 sets Path1 to Stop and starts "Animations_Lighting_1"
                        // in slot 1, leaving the other slots running.
                        this.Array_Storyboard[In_Area] = this.TryFindResource(ItemStylesName[In_StyleIndex] + "_" + In_Area.ToString()) as Storyboard;
                        if (this.Array_Storyboard[In_Area] != null) this.Array_Storyboard[In_Area].Begin();
                    }
                }
                else if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
                {
                    // Fills all three slots from storyboards named "Animations_Rainbow_0" to
                    // "Animations_Rainbow_2" and starts each one found.
                    for (int index = 0; index < this.Array_Storyboard.Length; index++)
                    {
                        this.Array_Storyboard[index] = this.TryFindResource("Animations_Rainbow" + "_" + index.ToString()) as Storyboard;
                        if (this.Array_Storyboard[index] != null) this.Array_Storyboard[index].Begin();
                    }
                }
                else
                {
                    // Set before the storyboard starts so the next call knows to reset the paths
                    // and stop this storyboard.
                    Animations = true;
                    Animation.Visibility = Visibility.Visible;
                    // Every slot is stopped before slot 0 is overwritten. Slots 1 and 2 keep their
                    // stopped storyboards.
                    for (Int32 index = 0; index < this.Array_Storyboard.Length; index++)
                    {
                        if (this.Array_Storyboard[index] != null) this.Array_Storyboard[index].Stop();
                    }
                    // The resource is looked up by the bare name, with no area suffix, and run as
                    // one storyboard for the whole board.
                    this.Array_Storyboard[0] = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                    if (this.Array_Storyboard[0] != null) this.Array_Storyboard[0].Begin();
                }

#endregion
            }


#region ]wT`ʵe
            else
            {
                // Looked up before any reset so the same Style object can be given to one or all
                // three paths below.
                StyleResource = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Style;

#region Check And Rest All Animations
                // Undoes any running storyboard or music effect before the new style is applied.
                if (Animations)
                {
                    for (int index = 0; index < this.Array_Storyboard.Length; index++)
                    {
                        if (this.Array_Storyboard[index] != null) this.Array_Storyboard[index].Stop();
                    }
                    
                    this.Path1.Tag = "Stop";
                    this.Path2.Tag = "Stop";
                    this.Path3.Tag = "Stop";

                    this.Path1.Fill = new SolidColorBrush(Color.FromArgb((Byte)255, (Byte)255, (Byte)0, (Byte)0));
                    this.Path2.Fill = new SolidColorBrush(Color.FromArgb((Byte)255, (Byte)255, (Byte)0, (Byte)0));
                    this.Path3.Fill = new SolidColorBrush(Color.FromArgb((Byte)255, (Byte)255, (Byte)0, (Byte)0));
                    this.Path1.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                    this.Path2.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                    this.Path3.Style = this.TryFindResource("Animation_NoAnimation") as Style;

                    this.Path1.Tag = "Start";
                    this.Path2.Tag = "Start";
                    this.Path3.Tag = "Start";

                    Animations = false;
                }
#endregion
                // Music styles always cover the whole board, so In_AllArea is forced on;
                // Animations is set so the next call resets them.
                if (ItemStylesName[In_StyleIndex].Equals("Animation_Music") || ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP"))
                {
                    Animations = true;
                    In_AllArea = true;
                }

                // The paths are set to Stop, refilled and restyled, then set to Start; when
                // StyleResource is null they keep the new fill but stay at Stop.
                if (In_AllArea)
                {
                    for (int index = 0; index < this.Array_Storyboard.Length; index++)
                    {

                        if (this.Array_Storyboard[index] != null) this.Array_Storyboard[index].Stop();
                    }

                    this.Path1.Tag = "Stop";
                    this.Path2.Tag = "Stop";
                    this.Path3.Tag = "Stop";

                    // Blocks for SleepTime milliseconds between stopping the paths and giving them
                    // the new fill.
                    Thread.Sleep(SleepTime);
                    this.Path1.Fill = new SolidColorBrush(Color.FromArgb((Byte)My_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.Path2.Fill = new SolidColorBrush(Color.FromArgb((Byte)My_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.Path3.Fill = new SolidColorBrush(Color.FromArgb((Byte)My_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                    if (StyleResource != null)
                    {
                        this.Path1.Style = StyleResource;
                        this.Path2.Style = StyleResource;
                        this.Path3.Style = StyleResource;

                        this.Path1.Tag = "Start";
                        this.Path2.Tag = "Start";
                        this.Path3.Tag = "Start";
                    }
                }
                else if (In_Area > -1)
                {
                    // Only this area's storyboard is stopped; storyboards in the other slots keep
                    // running.
                    if (this.Array_Storyboard[In_Area] != null) this.Array_Storyboard[In_Area].Stop();
                    // Uses the same area-to-path mapping as the Lighting branch: 0 to Path2, 1 to
                    // Path1, 2 to Path3.
                    switch (In_Area)
                    {
                        case 0:
                            this.Path2.Fill = new SolidColorBrush(Color.FromArgb((Byte)My_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            // The fill is applied even without a style; the Tag cycle and style
                            // swap happen only when the resource was found.
                            if (StyleResource != null)
                            {
                                this.Path2.Tag = "Stop";
                                Thread.Sleep(SleepTime);

                                this.Path2.Style = StyleResource;
                                this.Path2.Tag = "Start";
                            }

                            break;

                        case 1:
                            this.Path1.Fill = new SolidColorBrush(Color.FromArgb((Byte)My_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            if (StyleResource != null)
                            {
                                this.Path1.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                this.Path1.Style = StyleResource;

                                this.Path1.Tag = "Start";
                            }

                            break;

                        case 2:
                            this.Path3.Fill = new SolidColorBrush(Color.FromArgb((Byte)My_Alpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                            if (StyleResource != null)
                            {
                                this.Path3.Tag = "Stop";
                                Thread.Sleep(SleepTime);
                                this.Path3.Style = StyleResource;

                                this.Path3.Tag = "Start";
                            }

                            break;
                    }
                }
            }
#endregion
        }
    }
}
