/*
 * Drives a WPF board panel with six clickable zones and a set of lit shapes that preview lighting
 * effects. Each zone pairs a radio button with a highlight rectangle. Hovering or checking a
 * button stores its zone index in MainData and invokes the matching host callback. The public
 * SetMouseEnterStyle, SetMouseLeaveStyle and SetCheckedStyle read those stored indexes back to set
 * rectangle opacity or the checked button, folding indexes 5 to 8 onto the sixth zone.
 * SetStyleEffect picks an ItemStylesName entry by style index and either starts named storyboards
 * or applies a named style and color to the Path shapes of areas 0 to 2. The Animations flag
 * carries across calls and makes the next style-based or Lighting effect first reset the five
 * Paths to opaque red.
 */
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Windows.Markup;
using System.Threading;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows;
using System.Windows.Media;

namespace UC_Dynamic.Animation_MB
{
    /// <summary>
    /// X299 預設顯示
    /// </summary>
    public partial class UC_Panel_7C06_1_X299 : UserControl, IComponentConnector
    {
        /// <summary>
        /// Set when a storyboard effect from the last Animations branch of SetStyleEffect, or a
        /// music style, is started. While it is true, the next Lighting or Animation_ call first
        /// stops all storyboards, resets Path to Path4 to opaque red with Animation_NoAnimation,
        /// and then clears it.
        /// </summary>
        bool Animations = false;

        public UC_Panel_7C06_1_X299()
        {
            InitializeComponent();

            // listRest and listRadio are filled in the same order, so index i of one always
            // matches index i of the other; every style-setting method relies on this pairing.
            listRest.Add(Rect1);
            listRest.Add(Rect2);
            listRest.Add(Rect3);
            listRest.Add(Rect4);
            listRest.Add(Rect5);
            listRest.Add(Rect6);

            listRadio.Add(PCH);
            listRadio.Add(IOCover);
            listRadio.Add(JRGB);
            listRadio.Add(JRAINBOW1);
            listRadio.Add(JRAINBOW2);
            listRadio.Add(JCORSAIR_STRIP);

            // The Tag holds the list position as a string, which the mouse handlers parse back
            // into the zone index 0 to 5.
            for (int i = 0; i < listRadio.Count; i++)
            {
                listRadio[i].Tag = i.ToString();
                listRadio[i].MouseEnter += UC_Panel_7C06_1_X299_MouseEnter; ;
                listRadio[i].MouseLeave += UC_Panel_7C06_1_X299_MouseLeave; ;
                listRadio[i].Checked += UC_Panel_7C06_1_X299_Checked;
            }
        }

        /// <summary>
        /// Maps the checked radio button to a zone index from 0 to 5 and reports it to the host.
        /// JCORSAIR_STRIP reports unless the stored index is 6 to 8. When the stored index is in
        /// that range, the check does not call back and the index is left as it is.
        /// </summary>
        private void UC_Panel_7C06_1_X299_Checked(object sender, RoutedEventArgs e)
        {
            switch ((sender as RadioButton).Name)
            {
                case "PCH":
                    MainData.iCheckedCallBackIndex = 0;
                    CheckedCallback();
                    break;
                case "IOCover":
                    MainData.iCheckedCallBackIndex = 1;
                    CheckedCallback();
                    break;
                case "JRGB":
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
                // SetCheckedStyle checks this button for any stored index from 5 to 8, which
                // raises Checked; with 6 to 8 stored, the guard below keeps that index, so a
                // stored 7 stays 7 instead of becoming 5.
                case "JCORSAIR_STRIP":
                    // If an index of 6 to 8 is stored, this button is checked silently, with no host
                    // callback.
                    if (MainData.iCheckedCallBackIndex <= 5 || MainData.iCheckedCallBackIndex > 8)
                    {
                        MainData.iCheckedCallBackIndex = 5;
                        CheckedCallback();
                    }
                    break;
                default:
                    MainData.iCheckedCallBackIndex = 5;
                    break;
            }
        }

        private void UC_Panel_7C06_1_X299_MouseLeave(object sender, MouseEventArgs e)
        {
            // Tag is the constructor's list position, so leaving JCORSAIR_STRIP stores 5; the
            // index is written before the callback runs, so MainData already holds it when the
            // host is called.
            MainData.iLeaveCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            MouseLeaveCallback();
        }

        private void UC_Panel_7C06_1_X299_MouseEnter(object sender, MouseEventArgs e)
        {
            // Same order as the leave handler: the 0 to 5 index is stored first, then
            // MouseEnterCallback is invoked.
            MainData.iEnterCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            MouseEnterCallback();
        }

        public void SetMouseEnterStyle()
        {
            // Indexes above 8 leave every rectangle as it is, and 5 to 8 all light the sixth
            // rectangle, so a stored 7 sets listRest[5] to 0.2 opacity.
            if (MainData.iEnterCallBackIndex <= 8)
            {
                if (MainData.iEnterCallBackIndex < 5)
                {
                    listRest[MainData.iEnterCallBackIndex].Opacity = 0.2;
                }
                else
                {
                    listRest[5].Opacity = 0.2;
                }
            }
        }

        public void SetMouseLeaveStyle()
        {
            // Undoes the hover highlight: a checked zone keeps a faint 0.1 overlay and an
            // unchecked one goes to 0; indexes 5 to 8 test and set the sixth pair, and indexes
            // above 8 change nothing.
            if (MainData.iLeaveCallBackIndex <= 8)
            {
                if (MainData.iLeaveCallBackIndex < 5)
                {
                    if (listRadio[MainData.iLeaveCallBackIndex].IsChecked == true)
                    {
                        listRest[MainData.iLeaveCallBackIndex].Opacity = 0.1;
                    }
                    else
                    {
                        listRest[MainData.iLeaveCallBackIndex].Opacity = 0;
                    }
                }
                else
                {
                    if (listRadio[5].IsChecked == true)
                    {
                        listRest[5].Opacity = 0.1;
                    }
                    else
                    {
                        listRest[5].Opacity = 0;
                    }
                }
            }
        }

        public void SetCheckedStyle()
        {
            // For 0 to 8 the matching button is checked, with 5 to 8 folding onto the sixth, and
            // then every rectangle is cleared, including a hovered one; any larger index unchecks
            // all buttons through ClearAllRect.
            if (MainData.iCheckedCallBackIndex <= 8)
            {
                if (MainData.iCheckedCallBackIndex < 5)
                {
                    // Setting IsChecked to true on an unchecked button raises its Checked event,
                    // so the handler above runs again and, for indexes 0 to 4, calls
                    // CheckedCallback once more with the same index.
                    listRadio[MainData.iCheckedCallBackIndex].IsChecked = true;
                }
                else
                {
                    listRadio[5].IsChecked = true;
                }

                foreach (var item in listRest)
                {
                    item.Opacity = 0;
                }
            }
            else
            {
                ClearAllRect();
            }
        }

        /// <summary>
        /// Each of the three Func properties is invoked right after its handler writes the matching
        /// index into MainData, and its return value is ignored.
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

        private Func<object> mouse_enter_Callback;
        private Func<object> mouse_leave_Callback;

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
        private Func<object> checked_Callback;

        /// <summary>
        /// Full reset used by SetCheckedStyle for indexes above 8; unchecking raises Unchecked
        /// rather than Checked, so no checked callback fires from here.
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
        /// Highlight rectangles, indexed by zone 0 to 5 in step with listRadio.
        /// </summary>
        List<Rectangle> listRest = new List<Rectangle>();
        List<RadioButton> listRadio = new List<RadioButton>();
        /// <summary>
        /// Style last looked up in the style branch of SetStyleEffect; it is null when the name has
        /// no Style resource, and the Paths then keep their old style.
        /// </summary>
        Style StyleResource;
        /// <summary>
        /// One slot per area 0 to 2, each holding that area's storyboard; effects that use a single
        /// storyboard use slot 0 alone.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[3]; //控制備用
        /// <summary>
        /// Milliseconds the calling thread sleeps between stopping and restarting shapes;
        /// SetStyleEffect touches WPF elements and so runs on their dispatcher thread, which this
        /// pauses.
        /// </summary>
        int SleepTime = 10;
        /// <summary>
        /// Indexed by the style index passed to SetStyleEffect, 0 to 29; names beginning with
        /// Animations select storyboard effects and the rest select Style resources. Some names
        /// repeat, so indexes 11, 12 and 14 all give Animation_MusicPOP, and 1 and 29 both give
        /// Animations_ColorRing.
        /// </summary>
        string[] ItemStylesName = new string[]
            {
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
                "Animations_ColorRing",
            };
        /// <summary>
        /// Applies effect In_StyleIndex with the RGB color In_ColorValue to area In_Area (0 is
        /// Path, 1 is Path1 to Path3, 2 is Path4) or to every area. In_ColorValue needs at least
        /// three bytes, and the index must lie inside ItemStylesName.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // 位置控制
            if (In_Area == 7 && In_StyleIndex == 14)
            {
                // Example: area 7 with style 14 becomes style 29, Animations_ColorRing, which then
                // passes the area check below.
                In_StyleIndex = 29;
            }

            // Areas 0 to 2 go on with any style; a higher area goes on only with style 29, so area
            // 5 with style 14 returns without changing anything.
            if (In_Area <= 2)
            {
            }
            else
            {
                if (In_StyleIndex == 29)
                {
                }
                else
                {
                    return;
                }
            }

            //有顏色&OFF處理
            byte Alpha_data = 255;
            // Pure black becomes fully transparent, so (0,0,0) hides the filled shapes instead of
            // painting them black; any other color keeps alpha 255.
            if (In_ColorValue[0] == 0 &&
                In_ColorValue[1] == 0 &&
                In_ColorValue[2] == 0)
            {
                Alpha_data = 0;
            }

            // Only the last storyboard branch below makes the Animation element visible again, so
            // every other effect leaves it hidden.
            this.Animation.Visibility = Visibility.Hidden;

            // 有顏色的特效 In_Area隨便
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                // Reached only for names starting with Animations, since IndexOf returns 0 only
                // for that prefix; Animation_ names take the style branch below.
                Thread.Sleep(SleepTime);

                // Effects listed here take no color from In_ColorValue. The switch paints the
                // colorable shapes of Meteor, Stack, Energy and Marquee, and names matched by
                // neither, such as Animations_RainbowFlashing, also leave fills unchanged.
                if (ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow") ||
                    ItemStylesName[In_StyleIndex].Equals("Animations_Lighting") ||
                    ItemStylesName[In_StyleIndex].Equals("Animations_ColorRing") ||
                    ItemStylesName[In_StyleIndex].Equals("Animations_Planetary") ||
                    ItemStylesName[In_StyleIndex].Equals("Animations_DoubleMeteor") ||
                    ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Blink") ||
                    ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Clock") ||
                    ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorPulse") ||
                    ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorShift") ||
                    ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorWave") ||
                    ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_RainbowWave") ||
                    ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Visor"))
                {
                }
                else
                {
                    switch (ItemStylesName[In_StyleIndex])
                    {
                        case "Animations_Meteor":
                            {
                                // Meteor and Stack color the same two shapes, and with a black
                                // color both become transparent.
                                Path6.Fill = new SolidColorBrush(Color.FromArgb(Alpha_data, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Path11.Fill = new SolidColorBrush(Color.FromArgb(Alpha_data, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            }
                            break;
                        case "Animations_Stack":
                            {
                                Path6.Fill = new SolidColorBrush(Color.FromArgb(Alpha_data, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Path11.Fill = new SolidColorBrush(Color.FromArgb(Alpha_data, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            }
                            break;
                        case "Animations_Energy":
                            {
                                Energy.Fill = new SolidColorBrush(Color.FromArgb(Alpha_data, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            }
                            break;
                        case "Animations_JCORSAIR_Marquee":
                            {
                                Path22.Fill = new SolidColorBrush(Color.FromArgb(Alpha_data, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Path23.Fill = new SolidColorBrush(Color.FromArgb(Alpha_data, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Path24.Fill = new SolidColorBrush(Color.FromArgb(Alpha_data, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Path25.Fill = new SolidColorBrush(Color.FromArgb(Alpha_data, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Path26.Fill = new SolidColorBrush(Color.FromArgb(Alpha_data, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            }
                            break;
                    }
                }

                // 彩虹動畫公用，拉回
                if (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting") ||
                    ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow"))
                {
                    // A previous storyboard or music effect left Animations set, so the five Paths
                    // are stopped and reset before the Lighting storyboards start.
                    if (Animations)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Stop();
                            }
                        }
                        Path.Tag = "Stop";
                        Path1.Tag = "Stop";
                        Path2.Tag = "Stop";
                        Path3.Tag = "Stop";
                        Path4.Tag = "Stop";
                        Path.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        Path1.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        Path2.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        Path3.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                        Path4.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));

                        Path.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                        Path1.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                        Path2.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                        Path3.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                        Path4.Style = this.TryFindResource("Animation_NoAnimation") as Style;

                        Path.Tag = "Start";
                        Path1.Tag = "Start";
                        Path2.Tag = "Start";
                        Path3.Tag = "Start";
                        Path4.Tag = "Start";
                        Animations = false;
                    }

                    if (In_AllArea)
                    {
                        // Looks up resources named after the effect with the suffix _0, _1 or _2,
                        // for example Animations_Lighting_1 for slot 1; a missing resource leaves
                        // its slot null and it is skipped.
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            Array_Storyboard[i] = this.TryFindResource(ItemStylesName[In_StyleIndex] + "_" + i) as Storyboard;

                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Begin();
                            }
                        }
                    }
                    else
                    {
                        // Only the chosen area's storyboard is replaced and the other slots are
                        // left as they are; In_Area is at most 2 here, because higher areas only
                        // get this far with Animations_ColorRing.
                        switch (In_Area)
                        {
                            case 0:
                                Path.Tag = "Stop";
                                break;

                            case 1:
                                Path1.Tag = "Stop";
                                Path2.Tag = "Stop";
                                Path3.Tag = "Stop";
                                break;

                            case 2:
                                Path4.Tag = "Stop";
                                break;
                        }

                        Array_Storyboard[In_Area] = this.TryFindResource(ItemStylesName[In_StyleIndex] + "_" + In_Area) as Storyboard;
                        if (Array_Storyboard[In_Area] != null)
                        {
                            Array_Storyboard[In_Area].Begin();
                        }
                    }
                }
                else if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        Array_Storyboard[i] = this.TryFindResource("Animations_Rainbow_" + i) as Storyboard;
                        if (Array_Storyboard[i] != null)
                        {
                            Array_Storyboard[i].Begin();
                        }
                    }
                }
                else
                {
                    // Any other Animations effect, for example Animations_Meteor, stops all three
                    // slots and runs one storyboard named exactly after the effect in slot 0,
                    // showing the Animation element; slots 1 and 2 stay stopped.
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                        {
                            Array_Storyboard[i].Stop();
                        }
                    }
                    Animations = true;
                    this.Animation.Visibility = Visibility.Visible;
                    Array_Storyboard[0] = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                }
            }
            // 特效模式
            else
            {
                // Animation_ names resolve to a Style resource; null here means the Paths keep
                // their current style in the steps below.
                StyleResource = this.TryFindResource(ItemStylesName[In_StyleIndex]) as Style;

                // 特效開關
                if (Animations)
                {
                    // Same reset as in the Lighting branch. It runs once after any storyboard or
                    // music effect, and Animations then stays false until another one starts.
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                        {
                            Array_Storyboard[i].Stop();
                        }
                    }

                    Path.Tag = "Stop";
                    Path1.Tag = "Stop";
                    Path2.Tag = "Stop";
                    Path3.Tag = "Stop";
                    Path4.Tag = "Stop";
                    Path.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    Path1.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    Path2.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    Path3.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                    Path4.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));

                    Path.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                    Path1.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                    Path2.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                    Path3.Style = this.TryFindResource("Animation_NoAnimation") as Style;
                    Path4.Style = this.TryFindResource("Animation_NoAnimation") as Style;

                    Path.Tag = "Start";
                    Path1.Tag = "Start";
                    Path2.Tag = "Start";
                    Path3.Tag = "Start";
                    Path4.Tag = "Start";
                    Animations = false;
                }

                // 以下是要設定動畫
                if (ItemStylesName[In_StyleIndex].Equals("Animation_Music") ||
                    ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP"))
                {
                    // Music styles always paint every area, whatever In_Area says, and they set
                    // Animations so the next style or Lighting call resets the Paths first; for
                    // example, style 13 with area 1 still colors all five Paths.
                    Animations = true;
                    In_AllArea = true;
                }

                if (In_AllArea)
                {
                    // All three slots stop before the shapes are recolored, so no area storyboard
                    // keeps running over the shared style.
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                        {
                            Array_Storyboard[i].Stop();
                        }
                    }
                    Path.Tag = "Stop";
                    Path1.Tag = "Stop";
                    Path2.Tag = "Stop";
                    Path3.Tag = "Stop";
                    Path4.Tag = "Stop";

                    Thread.Sleep(SleepTime);

                    Path.Fill = new SolidColorBrush(Color.FromArgb(Alpha_data, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path1.Fill = new SolidColorBrush(Color.FromArgb(Alpha_data, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path2.Fill = new SolidColorBrush(Color.FromArgb(Alpha_data, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path3.Fill = new SolidColorBrush(Color.FromArgb(Alpha_data, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path4.Fill = new SolidColorBrush(Color.FromArgb(Alpha_data, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                    // Without a Style resource the Tags stay at Stop and only the fill changes.
                    if (StyleResource != null)
                    {
                        Path.Style = StyleResource;
                        Path1.Style = StyleResource;
                        Path2.Style = StyleResource;
                        Path3.Style = StyleResource;
                        Path4.Style = StyleResource;

                        Path.Tag = "Start";
                        Path1.Tag = "Start";
                        Path2.Tag = "Start";
                        Path3.Tag = "Start";
                        Path4.Tag = "Start";
                    }
                }
                else if (In_Area > -1)
                {
                    // Only this area's storyboard is stopped and the other areas keep their
                    // effects; area 1, for example, recolors Path1 to Path3 and leaves Path and
                    // Path4 alone.
                    if (Array_Storyboard[In_Area] != null)
                    {
                        Array_Storyboard[In_Area].Stop();
                    }

                    switch (In_Area)
                    {
                        case 0:
                            {
                                Path.Fill = new SolidColorBrush(Color.FromArgb(Alpha_data, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    // The Tag goes to Stop, the thread waits SleepTime, then the
                                    // new Style and a Start Tag are applied; areas 1 and 2 below
                                    // use the same order.
                                    Path.Tag = "Stop";
                                    Thread.Sleep(SleepTime);
                                    Path.Style = StyleResource;
                                    Path.Tag = "Start";
                                }
                            }
                            break;

                        case 1:
                            {
                                Path1.Fill = new SolidColorBrush(Color.FromArgb(Alpha_data, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Path2.Fill = new SolidColorBrush(Color.FromArgb(Alpha_data, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Path3.Fill = new SolidColorBrush(Color.FromArgb(Alpha_data, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                                if (StyleResource != null)
                                {
                                    Path1.Tag = "Stop";
                                    Path2.Tag = "Stop";
                                    Path3.Tag = "Stop";

                                    Thread.Sleep(SleepTime);
                                    Path1.Style = StyleResource;
                                    Path2.Style = StyleResource;
                                    Path3.Style = StyleResource;

                                    Path1.Tag = "Start";
                                    Path2.Tag = "Start";
                                    Path3.Tag = "Start";
                                }
                            }
                            break;

                        case 2:
                            {
                                Path4.Fill = new SolidColorBrush(Color.FromArgb(Alpha_data, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    Path4.Tag = "Stop";
                                    Thread.Sleep(SleepTime);
                                    Path4.Style = StyleResource;
                                    Path4.Tag = "Start";
                                }
                            }
                            break;
                    }
                }
            }
        }
    }
}
