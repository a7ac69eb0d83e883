/*
 * Draws a motherboard LED preview and lets a host react to hovering over and selecting its five
 * zone radio buttons. Each radio event stores the button's index in a shared MainData field, then
 * calls a host-supplied callback, and the Set…Style methods read those same fields back to change
 * the overlay rectangles, so the matching field must be set before such a method is called.
 * SetStyleEffect maps a style index to a resource key. Keys starting with "Animations" run
 * storyboards kept in three slots, and the rest apply a Style and colour to Path1–Path3. The
 * Animations flag records whether an earlier call left state that the next style change has to
 * reset.
 */
using CommonAPI;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace UC_Dynamic.Animation_MB
{
    /// <summary>
    /// UC_Panel_7B50_1_Z390M.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7B50_1_Z390M : UserControl
    {
        /// <summary>
        /// Three storyboard slots, one per preview area. Slot 0 is also the only slot used by
        /// single-storyboard effects.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[3];
        /// <summary>
        /// Set when a single-storyboard effect or a music style is applied. The next Lighting or
        /// style call then stops all slots and resets Path1–Path3 to red with
        /// "Animation_NoAnimation" before applying its own effect.
        /// </summary>
        bool Animations;
        /// <summary>
        /// Style most recently looked up in the style branch of SetStyleEffect. It is null when the
        /// key has no Style resource, and in that case no Style is assigned.
        /// </summary>
        Style StyleResource;

        /// <summary>
        /// Highlight rectangles that follow the order of listRadio, so one index addresses both a
        /// zone's button and its overlay.
        /// </summary>
        List<Rectangle> listRest = new List<Rectangle>();
        List<RadioButton> listRadio = new List<RadioButton>();

        /// <summary>
        /// Milliseconds that SetStyleEffect blocks the calling thread before it applies an effect.
        /// </summary>
        int SleepTime = 10;
        /// <summary>
        /// Maps In_StyleIndex to a resource key. Keys starting with "Animations" (plural) take the
        /// storyboard path. "Animation_…" keys do not match that prefix, because the character
        /// after "Animation" is "_" and not "s", so they take the Style path. Some keys appear more
        /// than once; index 29, for example, repeats index 1.
        /// </summary>
        string[] ItemStylesName = new string[]
        {
            "Animation_Off",                     //                          - Index 0
            "Animations_ColorRing",              //連動圓圈按鈕  (MB本體)    - Index 1
            "Animations_Meteor",                 //彗星閃耀     (MB本體)     - Index 2
            "Animations_Stack",                  //疊疊樂       (MB本體)     - Index 3
            "Animation_Breathing",               //呼吸變幻     (MB本體)     - Index 4
            "Animation_Flashing",                //快閃模式 四閃 (MB本體)     - Index 5
            "Animation_Doubleflashing",          //快閃模式 二閃 (MB本體)     - Index 6
            "Animation_NoAnimation",             //                          - Index 7
            "Animations_Lighting",               //流光彩帶     (MB本體)     - Index 8
            "Animation_CPUTemp",                 //CPU溫度顯示  (MB本體)     - Index 9
            "Animation_Random",                  //隨機變換     (MB本體)     - Index 10
            "Animation_MusicPOP",                //                          - Index 11
            "Animation_MusicPOP",                //                          - Index 12
            "Animation_Music",                   //                          - Index 13
            "Animation_MusicPOP",                //                          - Index 14
            "Animation_Music",                   //                          - Index 15
            "Animations_Planetary",              //行星軌道     (MB本體)     - Index 16
            "Animations_DoubleMeteor",           //雙星奪月     (MB本體)     - Index 17
            "Animations_Energy",                 //星火燎源     (MB本體)     - Index 18

            "Animations_JCORSAIR_Blink",         //眨眼         (7B89本體)     - Index 19
            "Animations_JCORSAIR_Clock",         //時鐘         (7B89本體)     - Index 20
            "Animations_JCORSAIR_ColorPulse",    //心跳动效     (7B89本體)     - Index 21
            "Animations_JCORSAIR_ColorShift",    //CorsairRGB   (7B89本體)     - Index 22
            "Animations_JCORSAIR_ColorWave",     //水波炫光     (7B89本體)     - Index 23
            "Animations_JCORSAIR_Marquee",       //跑马灯   *此指令有特別處理 (7B89本體)     - Index 24
            "Animations_JCORSAIR_RainbowWave",   //彩虹波动     (7B89本體)     - Index 25
            "Animations_JCORSAIR_Visor",         //视觉效果     (7B89本體)     - Index 26

            "Animations_RainbowFlashing",        //彩虹四閃     (7B89本體)     - Index 27
            "Animations_RainbowDoubleflashing",  //彩虹二閃     (7B89本體)     - Index 28

            "Animations_ColorRing",              //連動圓圈按鈕  (MB本體)    - Index 29
        };

        public UC_Panel_7B50_1_Z390M()
        {
            InitializeComponent();

            listRest.Add(Rect1);
            listRest.Add(Rect2);
            listRest.Add(Rect3);
            listRest.Add(Rect4);
            listRest.Add(Rect5);

            listRadio.Add(MysticLight);
            listRadio.Add(JRGB1);
            listRadio.Add(JRGB2);
            listRadio.Add(JRAINBOW1);
            listRadio.Add(JRAINBOW2);

            // The Tag holds the button's list index as a string. The mouse handlers parse it back
            // with Convert.ToInt32, so the Tag must stay in step with the order of listRadio and
            // listRest.
            for (int i = 0; i < listRadio.Count; i++)
            {
                listRadio[i].Tag = i.ToString();
                listRadio[i].MouseEnter += UC_Panel_7B50_1_Z390M_MouseEnter;
                listRadio[i].MouseLeave += UC_Panel_7B50_1_Z390M_MouseLeave;
                listRadio[i].Checked += UC_Panel_7B50_1_Z390M_Checked;
            }
        }

        /// <summary>
        /// Maps the button name to the same index its Tag carries, then calls CheckedCallback. The
        /// callbacks must be assigned before any radio can raise an event, because each one is
        /// invoked without a null check. An unknown name sets nothing and calls nothing.
        /// </summary>
        private void UC_Panel_7B50_1_Z390M_Checked(object sender, RoutedEventArgs e)
        {
            switch ((sender as RadioButton).Name)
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
                default:
                    break;
            }
        }

        /// <summary>
        /// Stores the hovered button's index for SetMouseLeaveStyle and notifies the host.
        /// </summary>
        private void UC_Panel_7B50_1_Z390M_MouseLeave(object sender, MouseEventArgs e)
        {
            MainData.iLeaveCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            MouseLeaveCallback.Invoke();
        }

        /// <summary>
        /// Stores the hovered button's index for SetMouseEnterStyle and notifies the host.
        /// </summary>
        private void UC_Panel_7B50_1_Z390M_MouseEnter(object sender, MouseEventArgs e)
        {
            MainData.iEnterCallBackIndex = Convert.ToInt32((sender as RadioButton).Tag);
            MouseEnterCallback.Invoke();
        }
        /// <summary>
        /// Reads MainData.iEnterCallBackIndex, which must be in 0–4. It lights that zone's overlay
        /// at 0.2 opacity.
        /// </summary>
        public void SetMouseEnterStyle()
        {
            listRest[MainData.iEnterCallBackIndex].Opacity = 0.2;
        }
        /// <summary>
        /// A checked zone keeps a faint 0.1 overlay after the pointer leaves, and an unchecked zone
        /// goes back to 0. This leaves the selection visible without the stronger hover level.
        /// </summary>
        public void SetMouseLeaveStyle()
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
        public void SetCheckedStyle()
        {
            // Setting IsChecked on a radio that is not yet checked raises Checked, which runs the
            // Checked handler and invokes CheckedCallback again. If the radio is already checked,
            // no event is raised.
            listRadio[MainData.iCheckedCallBackIndex].IsChecked = true;
            // All overlays are cleared after the check, so a selected zone shows no overlay until
            // a later leave gives it 0.1.
            foreach (var item in listRest)
            {
                item.Opacity = 0;
            }
        }

        /// <summary>
        /// Invoked after MainData.iEnterCallBackIndex is written. The returned object is ignored.
        /// </summary>
        public Func<object> MouseEnterCallback { get; set; }
        public Func<object> MouseLeaveCallback { get; set; }
        public Func<object> CheckedCallback { get; set; }

        /// <summary>
        /// Resets every overlay and unchecks every radio. The Checked handler does not fire for
        /// unchecks, so no callback runs.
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
        /// In_StyleIndex must be 0–29, and In_ColorValue must hold at least three bytes (R, G, B).
        /// In_Area selects a path: 0→Path2, 1→Path1, 2→Path3. When In_AllArea is true, every area
        /// is changed instead.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // Areas above 2 have no path or storyboard slot, so the call has no effect at all, not
            // even hiding Animation.
            if (In_Area > 2)
            {
                return;
            }

            // Pure black is shown as fully transparent rather than as a black fill. For example,
            // {0,0,0} gives ARGB(0,0,0,0), while {255,0,0} gives ARGB(255,255,0,0).
            byte DefaultOpacity = 255;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                DefaultOpacity = 0;
            }

            // Animation stays hidden unless the single-storyboard branch below shows it again.
            Animation.Visibility = Visibility.Hidden;
            // Only keys that begin with "Animations" run storyboards here. For example, index 2
            // ("Animations_Meteor") takes this branch, and index 4 ("Animation_Breathing") takes
            // the Style branch.
            if (ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                Thread.Sleep(SleepTime);
                // Effects in this list keep their own colours, so no Fill is set for them. The
                // other storyboard effects are tinted by the switch below, and keys matched by
                // neither keep their current fills.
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
                    || ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Visor")
                    )
                {

                }
                else
                {
                    // Each case tints only the paths that belong to that effect. Path1–Path3 are
                    // left alone.
                    switch (ItemStylesName[In_StyleIndex])
                    {
                        case "Animations_Meteor":
                            Path7.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(DefaultOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Path8.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(DefaultOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Path9.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(DefaultOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;

                        case "Animations_Stack":
                            Path10.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(DefaultOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Path11.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(DefaultOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Path12.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(DefaultOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;

                        case "Animations_Energy":
                            Energy.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(DefaultOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;

                        case "Animations_JCORSAIR_Marquee":
                            Path31.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(DefaultOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Path32.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(DefaultOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            Path33.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(DefaultOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                            break;
                    } //>>> end of switch
                }

                // Lighting drives one storyboard per area. Its resources are keyed "<name>_0" to
                // "<name>_2", unlike the single storyboard used in the final else branch.
                if (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting")
                 || ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow")
                )
                {
                    // Undoes a previous single-storyboard or music effect: stops every slot and
                    // returns Path1–Path3 to a red fill with the "Animation_NoAnimation" Style.
                    // The Tag is set to "Stop" before the change and back to "Start" after it.
                    if (Animations == true)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Stop();
                            }
                        }
                        Path1.Tag = "Stop";
                        Path2.Tag = "Stop";
                        Path3.Tag = "Stop";
                        Path1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
                        Path2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
                        Path3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
                        Path1.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path2.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path3.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path1.Tag = "Start";
                        Path2.Tag = "Start";
                        Path3.Tag = "Start";
                        Animations = false;
                    }

                    if (In_AllArea == true)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            // For example, "Animations_Lighting" loads "Animations_Lighting_0",
                            // "_1" and "_2" into slots 0–2. Any storyboard already in a slot is
                            // replaced without a Stop call here. A missing resource leaves that
                            // slot null and skips Begin.
                            Array_Storyboard[i] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + i.ToString()) as Storyboard;
                            if (Array_Storyboard[i] != null)
                            {
                                Array_Storyboard[i].Begin();
                            }
                        }
                    }
                    else
                    {
                        // Uses the same area-to-path mapping as the Style branch. Only that path's
                        // Tag is set to "Stop", and no matching "Start" follows in this branch.
                        switch (In_Area)
                        {
                            case 0:
                                Path2.Tag = "Stop";
                                break;
                            case 1:
                                Path1.Tag = "Stop";
                                break;
                            case 2:
                                Path3.Tag = "Stop";
                                break;
                        }

                        // Here In_Area is used directly as the slot index, so it must be 0–2 on
                        // this path.
                        Array_Storyboard[In_Area] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + In_Area.ToString()) as Storyboard;
                        if (Array_Storyboard[In_Area] != null)
                        {
                            Array_Storyboard[In_Area].Begin();
                        }
                    }
                }
                else if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
                {
                    // Fills all three slots from the "Animations_Rainbow_<i>" resources, whatever
                    // the selected key is.
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        Array_Storyboard[i] = TryFindResource("Animations_Rainbow_" + i.ToString()) as Storyboard;
                        if (Array_Storyboard[i] != null)
                        {
                            Array_Storyboard[i].Begin();
                        }
                    }
                }
                else
                {
                    // Marks this state so that the next Lighting or Style call runs the reset
                    // above.
                    Animations = true;

                    Animation.Visibility = Visibility.Visible;

                    // Only slot 0 is stopped and replaced. Storyboards running in slots 1 and 2
                    // keep running.
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Stop();
                    }
                    // The storyboard is looked up by the bare key, with no area suffix. For
                    // example, index 2 begins "Animations_Meteor" after Path7–Path9 have been
                    // tinted.
                    Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                    if (Array_Storyboard[0] != null)
                    {
                        Array_Storyboard[0].Begin();
                    }
                }
            }
            else
            {
                // Looked up before the reset below, which assigns its own "Animation_NoAnimation"
                // Style. StyleResource then overwrites that Style for the target paths.
                StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;

                if (Animations == true)
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                        {
                            Array_Storyboard[i].Stop();
                        }
                    }
                    Path1.Tag = "Stop";
                    Path2.Tag = "Stop";
                    Path3.Tag = "Stop";
                    Path1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
                    Path2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
                    Path3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
                    Path1.Style = TryFindResource("Animation_NoAnimation") as Style;
                    Path2.Style = TryFindResource("Animation_NoAnimation") as Style;
                    Path3.Style = TryFindResource("Animation_NoAnimation") as Style;
                    Path1.Tag = "Start";
                    Path2.Tag = "Start";
                    Path3.Tag = "Start";
                    Animations = false;
                }

                // Music styles are always applied to every area and set Animations, so the
                // following call will reset the paths first.
                if (ItemStylesName[In_StyleIndex].Equals("Animation_Music")
                    || ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP"))
                {
                    Animations = true;
                    In_AllArea = true;
                }

                // Stops all three slots, blocks for SleepTime, then colours all three paths. If
                // the Style is missing, the fills are still set, but the Tags stay "Stop" and the
                // old Style is kept.
                if (In_AllArea == true)
                {
                    for (int i = 0; i < Array_Storyboard.Length; i++)
                    {
                        if (Array_Storyboard[i] != null)
                        {
                            Array_Storyboard[i].Stop();
                        }
                    }

                    Path1.Tag = "Stop";
                    Path2.Tag = "Stop";
                    Path3.Tag = "Stop";
                    Thread.Sleep(SleepTime);

                    Path1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(DefaultOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(DefaultOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(DefaultOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    if (StyleResource != null)
                    {
                        Path1.Style = StyleResource;
                        Path2.Style = StyleResource;
                        Path3.Style = StyleResource;
                        Path1.Tag = "Start";
                        Path2.Tag = "Start";
                        Path3.Tag = "Start";
                    }
                }
                else
                {
                    // With In_AllArea false, only areas 0–2 change anything here. An area of -1
                    // leaves the paths untouched, though the reset above may already have run.
                    if (In_Area > -1)
                    {
                        // Stops only the storyboard in this area's slot, so a Lighting strand
                        // still running elsewhere continues.
                        if (Array_Storyboard[In_Area] != null)
                        {
                            Array_Storyboard[In_Area].Stop();
                        }

                        // Area 0 is Path2, area 1 is Path1 and area 2 is Path3, the same order
                        // used in the Lighting branch. The fill is set even when no Style was
                        // found.
                        switch (In_Area)
                        {
                            case 0:
                                Path2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(DefaultOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    Path2.Tag = "Stop";
                                    Thread.Sleep(SleepTime);
                                    Path2.Style = StyleResource;
                                    Path2.Tag = "Start";
                                }
                                break;

                            case 1:
                                Path1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(DefaultOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    Path1.Tag = "Stop";
                                    Thread.Sleep(SleepTime);
                                    Path1.Style = StyleResource;
                                    Path1.Tag = "Start";
                                }
                                break;

                            case 2:
                                Path3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(DefaultOpacity, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    Path3.Tag = "Stop";
                                    Thread.Sleep(SleepTime);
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
}
