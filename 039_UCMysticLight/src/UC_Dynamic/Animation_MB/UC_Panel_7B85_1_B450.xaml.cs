/*
 * Drives a panel of colored Path shapes, seven selectable zones and their highlight rectangles,
 * and applies effects chosen by index into ItemStylesName. Each radio event writes its zone index
 * into a MainData field and then calls a host callback that takes no arguments.
 * SetMouseEnterStyle, SetMouseLeaveStyle and SetCheckedStyle read those same fields back to set
 * rectangle opacity and checked state. SetStyleEffect resolves the effect name to a XAML resource:
 * names beginning with "Animations" start Storyboards, and any other name applies a Path Style.
 * The Animations flag and Array_Storyboard carry state from one call to the next, so a later
 * effect can stop storyboards an earlier one started and reset the paths.
 */
using System.Collections.Generic;
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace UC_Dynamic.Animation_MB
{
    /// <summary>
    /// UC_Panel_7B85_1_B450.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7B85_1_B450 : UserControl
    {
        
        /// <summary>
        /// Set to true when a storyboard effect other than Lighting starts, or when a music style
        /// is applied. While it is true, the next Lighting call or non-"Animations" call first
        /// resets the eight main paths to opaque red with the Animation_NoAnimation style, then
        /// clears the flag.
        /// </summary>
        private bool Animations = false;
        /// <summary>
        /// One slot for each area, 0 to 4. Lighting storyboards keyed "name_i" go into slot i.
        /// Every other storyboard effect uses only slot 0. Each stop loop walks all five slots and
        /// skips null ones.
        /// </summary>
        private Storyboard[] Array_Storyboard = new Storyboard[5];
        /// <summary>
        /// Highlight rectangles, matched by position to listRadio, so entry i highlights zone i.
        /// The opacities used are 0 (none), 0.1 (checked) and 0.2 (hovered).
        /// </summary>
        private List<Rectangle> listRest = new List<Rectangle>();
        private List<RadioButton> listRadio = new List<RadioButton>();
        /// <summary>
        /// Style found by the most recent non-"Animations" call. It is null when no resource has
        /// that key, and it is applied to paths only when it is not null.
        /// </summary>
        private Style StyleResource;
        /// <summary>
        /// Milliseconds passed to Thread.Sleep. Every sleep blocks the thread that called
        /// SetStyleEffect.
        /// </summary>
        private int SleepTime = 10;

        /// <summary>
        /// Indexed by In_StyleIndex, 0 to 27. A larger or negative index throws. Each name is a
        /// resource key. The prefix "Animations" selects the storyboard path, and the prefix
        /// "Animation_" selects the Style path. Some names repeat: 11, 12 and 14 are MusicPOP, 13
        /// and 15 are Music, and 1 and 27 are ColorRing. Different indices can therefore reach the
        /// same resource, yet only index 27 passes the area guard for areas above 4.
        /// </summary>
        string[] ItemStylesName = new string[] {
            "Animation_Off","Animations_ColorRing","Animations_Meteor","Animations_Stack","Animation_Breathing","Animation_Flashing","Animation_Doubleflashing","Animation_NoAnimation","Animations_Lighting","Animation_CPUTemp","Animation_Random","Animation_MusicPOP",
            "Animation_MusicPOP","Animation_Music","Animation_MusicPOP","Animation_Music",
            "Animations_Planetary","Animations_DoubleMeteor",
            "Animations_Energy","Animations_JCORSAIR_Blink","Animations_JCORSAIR_Clock","Animations_JCORSAIR_ColorPulse","Animations_JCORSAIR_ColorShift","Animations_JCORSAIR_ColorWave","Animations_JCORSAIR_Marquee","Animations_JCORSAIR_RainbowWave","Animations_JCORSAIR_Visor","Animations_ColorRing"
        };

        public UC_Panel_7B85_1_B450()
        {
            // Named elements such as Rect1 and TOPRIGHT exist only after InitializeComponent, so
            // the lists below must be filled after it runs.
            InitializeComponent();
            
            // The order of these adds fixes each rectangle's zone index: Rect1 is zone 0 and Rect7
            // is zone 6.
            listRest.Add(Rect1);
            listRest.Add(Rect2);
            listRest.Add(Rect3);
            listRest.Add(Rect4);
            listRest.Add(Rect5);
            listRest.Add(Rect6);
            listRest.Add(Rect7);

            // The same order gives each radio's zone index: TOPRIGHT is 0, JRAINBOW is 5, and the
            // strip radio is 6.
            listRadio.Add(TOPRIGHT); listRadio.Add(PCHRIGHT); listRadio.Add(PCHLEFT); listRadio.Add(JRGB1); listRadio.Add(JRGB2); listRadio.Add(JRAINBOW); listRadio.Add(JCORSAIR_STRIP);

            for (int i = 0; i < listRadio.Count; i++)
            {
                // Tag holds the position as a string, so the enter and leave handlers can recover
                // it with Convert.ToInt32. For example, JRGB2 was added fifth and gets Tag "4".
                listRadio[i].Tag = i.ToString();
                listRadio[i].MouseEnter += new MouseEventHandler(this.UC_Panel_7B85_1_B450_MouseEnter);
                listRadio[i].MouseLeave += new MouseEventHandler(this.UC_Panel_7B85_1_B450_MouseLeave);
                listRadio[i].Checked += new RoutedEventHandler(this.UC_Panel_7B85_1_B450_Checked);
            }
        }

        #region Event
        /// <summary>
        /// Maps the sender by Name, not by Tag, although the first six names give the same numbers
        /// as their Tags. The index reaches the host only through MainData.iCheckedCallBackIndex,
        /// because CheckedCallback takes no arguments.
        /// </summary>
        private void UC_Panel_7B85_1_B450_Checked(object sender, RoutedEventArgs e)
        {
            switch ((sender as RadioButton).Name)
            {
                case "TOPRIGHT": MainData.iCheckedCallBackIndex = 0; this.CheckedCallback(); break;
                case "PCHRIGHT": MainData.iCheckedCallBackIndex = 1; this.CheckedCallback(); break;
                case "PCHLEFT": MainData.iCheckedCallBackIndex = 2; this.CheckedCallback(); break;
                case "JRGB1": MainData.iCheckedCallBackIndex = 3; this.CheckedCallback(); break;
                case "JRGB2": MainData.iCheckedCallBackIndex = 4; this.CheckedCallback(); break;
                case "JRAINBOW": MainData.iCheckedCallBackIndex = 5; this.CheckedCallback(); break;
                // The strip claims index 6 unless the stored index is 7 to 9, which
                // SetCheckedStyle also shows on the strip. Such a value is kept, and no callback is
                // raised for it.
                case "JCORSAIR_STRIP":
                    if(MainData.iCheckedCallBackIndex <= 6 || MainData.iCheckedCallBackIndex > 9)
                    {
                        MainData.iCheckedCallBackIndex = 6; this.CheckedCallback();
                        return;
                    }
                    break;
                // A sender with any other name gets index 6, but no callback is raised.
                default: MainData.iCheckedCallBackIndex = 6;
                    break;
            }
        }
        
        /// <summary>
        /// Stores the zone index for SetMouseLeaveStyle and then calls the host. The host callback
        /// must be assigned before the pointer first leaves a radio, because it is called directly.
        /// </summary>
        private void UC_Panel_7B85_1_B450_MouseLeave(object sender, MouseEventArgs e)
        {
            MainData.iLeaveCallBackIndex = System.Convert.ToInt32((sender as RadioButton).Tag);
            this.MouseLeaveCallback();
        }

        /// <summary>
        /// Same pattern as the leave handler, using iEnterCallBackIndex and MouseEnterCallback.
        /// </summary>
        private void UC_Panel_7B85_1_B450_MouseEnter(object sender, MouseEventArgs e)
        {
            MainData.iEnterCallBackIndex = System.Convert.ToInt32((sender as RadioButton).Tag);
            this.MouseEnterCallback();
        }

        /// <summary>
        /// Highlights the hovered zone at 0.2 opacity. Indices 6 to 9 all fold onto the strip
        /// rectangle, and anything above 9 is ignored. For example, index 8 sets listRest[6] to
        /// 0.2, and index 3 sets Rect4.
        /// </summary>
        public void SetMouseEnterStyle()
        {
            if (MainData.iEnterCallBackIndex > 9) return;
            if (MainData.iEnterCallBackIndex >= 6)
                listRest[6].Opacity = 0.2;
            else
                listRest[MainData.iEnterCallBackIndex].Opacity = 0.2;
        }

        /// <summary>
        /// Undoes the hover highlight. The rectangle drops to 0.1 if its radio is checked and to 0
        /// if it is not, so a checked zone keeps a faint mark after the pointer leaves. Indices 6
        /// to 9 are folded onto the strip, as in SetMouseEnterStyle.
        /// </summary>
        public void SetMouseLeaveStyle()
        {
            if (MainData.iLeaveCallBackIndex > 9) return;
            if (MainData.iLeaveCallBackIndex >= 6)
            {
                if (listRadio[6].IsChecked.Value)
                    listRest[6].Opacity = 0.1;
                else
                    listRest[6].Opacity = 0;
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
        /// Shows the selection held in iCheckedCallBackIndex. Any value above 9 clears every radio
        /// and rectangle instead.
        /// </summary>
        public void SetCheckedStyle()
        {
            if (MainData.iCheckedCallBackIndex > 9)
            {
                this.ClearAllRect();
                return;
            }
            // If the target radio was unchecked, setting IsChecked raises Checked, so the Checked
            // handler above runs inside this call and may call CheckedCallback again. For values 7
            // to 9 on the strip, that handler keeps the value and raises no callback.
            if (MainData.iCheckedCallBackIndex >= 6)
                listRadio[6].IsChecked = true;
            else
                listRadio[MainData.iCheckedCallBackIndex].IsChecked = true;
            // Every rectangle is zeroed, including the checked one. The checked zone therefore
            // shows no mark until it is hovered and left, when SetMouseLeaveStyle gives it 0.1.
            foreach (Rectangle rectangle in listRest)
                rectangle.Opacity = 0;
        }



        /// <summary>
        /// Hooks supplied by the host. The returned object is ignored. All three are invoked
        /// without a null check, so they must be set before the radios receive input.
        /// </summary>
        public Func<Object> MouseEnterCallback { get; set; }
        public Func<Object> MouseLeaveCallback { get; set; }
        public Func<Object> CheckedCallback { get; set; }
        #endregion

        #region 清除所有RecTangle
        /// <summary>
        /// Resets every rectangle to 0 and unchecks every radio. Unchecking raises no Checked
        /// event, so the MainData index fields keep their last values.
        /// </summary>
        public void ClearAllRect()
        {
            //清除所有RecTangle
            foreach (Rectangle rectangle in listRest)
                rectangle.Opacity = 0;
            foreach (RadioButton rectangle in listRadio)
                rectangle.IsChecked = false;
        }
        #endregion

        #region 設定效果
        /// <summary>
        /// Applies effect In_StyleIndex in the color given by In_ColorValue[0..2], read as red,
        /// green and blue. The array must hold at least three bytes, since it is read on every call
        /// that passes the guard. When In_AllArea is true every area is affected. Otherwise In_Area
        /// picks one area: 0 is Path3 to Path6, 1 is Path2, 2 is Path1, 3 is Path_jrgb1 and 4 is
        /// Path_jrgb2. Because it touches WPF elements, it must run on the element's dispatcher
        /// thread.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            // Area 8 with style 14 (MusicPOP) is rewritten to 27 (ColorRing), so the guard below
            // lets it through as a storyboard effect.
            if (In_Area == 8 && In_StyleIndex == 14)
                In_StyleIndex = 27;
            // Areas above 4 proceed only with style 27. Style 27 never indexes Array_Storyboard by
            // In_Area, so every branch below that uses In_Area as a slot index sees a value of 4
            // or less, which fits the five-slot array.
            if (In_Area > 4 && In_StyleIndex != 27) return;

            // Each call starts from the main canvas being visible and the alternate canvases
            // hidden. The storyboard switch further down may then swap in exactly one alternate.
            Main_Canvas.Visibility = Visibility.Visible;
            Marquee.Visibility = Visibility.Hidden;
            Planetary.Visibility = Visibility.Hidden;
            DoubleMeteor.Visibility = Visibility.Hidden;
            Energy.Visibility = Visibility.Hidden;
            Stack.Visibility = Visibility.Hidden;

            // Pure black is treated as "off". For example, {0,0,0} gives ARGB(0,0,0,0), which is
            // fully transparent, while {0,0,1} stays opaque at alpha 255.
            byte TransparentValue = 255;
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
                TransparentValue = 0;

            // IndexOf == 0 means the name starts with "Animations". Names beginning "Animation_"
            // do not match, because they lack the 's'.
            if ((ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0))
            {
                Thread.Sleep(SleepTime);
                // Of the names in the table, the only one starting with "Animations" that is
                // missing from this exclusion list is Animations_Meteor (index 2). Only that
                // effect gets this flat fill of the nine main paths before its storyboard starts.
                if (!ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow") && !ItemStylesName[In_StyleIndex].Equals("Animations_Lighting") && !ItemStylesName[In_StyleIndex].Equals("Animations_ColorRing") 
                    && !ItemStylesName[In_StyleIndex].Equals("Animations_Stack") && !ItemStylesName[In_StyleIndex].Equals("Animations_Planetary") && !ItemStylesName[In_StyleIndex].Equals("Animations_DoubleMeteor")
                    && !ItemStylesName[In_StyleIndex].Equals("Animations_Energy") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Blink") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Clock")
                    && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorPulse") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorShift") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_ColorWave")
                    && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Marquee") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_RainbowWave") && !ItemStylesName[In_StyleIndex].Equals("Animations_JCORSAIR_Visor"))
                {
                    Path1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path4.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path5.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path6.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                    Path_jrgb1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    Path_jrgb2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    
                    Path_marquee_colorwave_visor_doublemeteor_planetary.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                }
                // Of the table's names, only Animations_Lighting (index 8) enters here. It uses
                // per-area storyboards keyed by the name plus "_0" to "_4".
                if (ItemStylesName[In_StyleIndex].Equals("Animations_Lighting") || ItemStylesName[In_StyleIndex].Equals("Animations_Rainbow"))
                {
                    // Resets paths left by a previous storyboard or music effect. The order is:
                    // stop every storyboard, tag the paths "Stop", paint them opaque red, give
                    // them the NoAnimation style, then tag them "Start". The red ignores
                    // In_ColorValue.
                    if (Animations)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            if (Array_Storyboard[i] != null)
                                Array_Storyboard[i].Stop();
                        }

                        Path1.Tag = "Stop";
                        Path2.Tag = "Stop";
                        Path3.Tag = "Stop";
                        Path4.Tag = "Stop";
                        Path5.Tag = "Stop";
                        Path6.Tag = "Stop";

                        Path_jrgb1.Tag = "Stop";
                        Path_jrgb2.Tag = "Stop";

                        Path1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 00, 00));
                        Path2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 00, 00));
                        Path3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 00, 00));
                        Path4.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 00, 00));
                        Path5.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 00, 00));
                        Path6.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 00, 00));
                        Path_jrgb1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 00, 00));
                        Path_jrgb2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 00, 00));

                        Path1.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path2.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path3.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path4.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path5.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path6.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path_jrgb1.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path_jrgb2.Style = TryFindResource("Animation_NoAnimation") as Style;

                        Path1.Tag = "Start";
                        Path2.Tag = "Start";
                        Path3.Tag = "Start";
                        Path4.Tag = "Start";
                        Path5.Tag = "Start";
                        Path6.Tag = "Start";
                        Path_jrgb1.Tag = "Start";
                        Path_jrgb2.Tag = "Start";

                        Animations = false;
                    }

                    // Looks up "Animations_Lighting_0" to "_4" and starts each one found. A
                    // missing key leaves a null slot, which later stop loops skip.
                    if (In_AllArea)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            Array_Storyboard[i] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + i.ToString()) as Storyboard;
                            if (Array_Storyboard[i] != null)
                                Array_Storyboard[i].Begin();
                        }
                    }
                    else if (In_Area > -1)
                    {
                        // Tags only the chosen area's paths "Stop" before its storyboard starts.
                        // For example, area 0 tags Path3 to Path6, and other areas keep their
                        // tags.
                        switch (In_Area)
                        {
                            case 0:
                                Path3.Tag = "Stop";
                                Path4.Tag = "Stop";
                                Path5.Tag = "Stop";
                                Path6.Tag = "Stop";
                                break;
                            case 1:
                                Path2.Tag = "Stop";
                                break;
                            case 2:
                                Path1.Tag = "Stop";
                                break;
                            case 3:
                                Path_jrgb1.Tag = "Stop";
                                break;
                            case 4:
                                Path_jrgb2.Tag = "Stop";
                                break;
                        }
                        // In_Area is at most 4 here, because style 8 is not 27 and the guard has
                        // already rejected larger areas.
                        Array_Storyboard[In_Area] = TryFindResource(ItemStylesName[In_StyleIndex] + "_" + In_Area.ToString()) as Storyboard;
                        if (Array_Storyboard[In_Area] != null)
                            Array_Storyboard[In_Area].Begin();
                    }
                }
                else
                {
                    if (ItemStylesName[In_StyleIndex].Equals("Animations_Default"))
                    {
                        for (int j = 0; j < Array_Storyboard.Length; j++)
                        {
                            Array_Storyboard[j] = TryFindResource("Animations_Rainbow" + "_" + j.ToString()) as Storyboard;
                            if (Array_Storyboard[j] != null)
                                Array_Storyboard[j].Begin();
                        }
                    }
                    else
                    {
                        // A single-storyboard effect replaces everything. All five slots are
                        // stopped, and the flag is set so that the next Lighting or Style call
                        // resets the paths.
                        for (int k = 0; k < Array_Storyboard.Length; k++)
                        {
                            if (Array_Storyboard[k] != null)
                                Array_Storyboard[k].Stop();
                        }

                        Animations = true;

                        // Stack, Planetary, DoubleMeteor, Energy and the marquee entry hide the
                        // main canvas and show their own. Stack, Energy and marquee also recolor
                        // their shapes. Other names, such as Meteor and ColorRing, keep the main
                        // canvas.
                        switch (ItemStylesName[In_StyleIndex])
                        {
                            case "Animations_Stack":
                                Main_Canvas.Visibility = Visibility.Hidden;
                                Stack.Visibility = Visibility.Visible;
                                _1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                // A RadialGradientBrush built from two colors fades from the
                                // chosen color at the center to transparent black at the rim.
                                // Solid brushes are used for the shapes that should not fade.
                                path_Marquee_30.Fill = new RadialGradientBrush(System.Windows.Media.Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]), System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
                                path_Marquee_31.Fill = new RadialGradientBrush(System.Windows.Media.Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]), System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
                                path_Marquee_32.Fill = new RadialGradientBrush(System.Windows.Media.Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]), System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
                                path_Marquee_33.Fill = new RadialGradientBrush(System.Windows.Media.Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]), System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
                                path_Marquee_34.Fill = new RadialGradientBrush(System.Windows.Media.Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]), System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
                                path_Marquee_35.Fill = new RadialGradientBrush(System.Windows.Media.Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]), System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
                                _3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                break;
                            case "Animations_Planetary":
                                Main_Canvas.Visibility = Visibility.Hidden;
                                Planetary.Visibility = Visibility.Visible;
                                break;
                            case "Animations_DoubleMeteor":
                                Main_Canvas.Visibility = Visibility.Hidden;
                                DoubleMeteor.Visibility = Visibility.Visible;
                                break;
                            case "Animations_Energy":
                                Main_Canvas.Visibility = Visibility.Hidden;
                                Energy.Visibility = Visibility.Visible;
                                path_Marquee_6.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                path_Marquee_10.Fill = new RadialGradientBrush(System.Windows.Media.Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]), System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
                                path_Marquee_13.Fill = new RadialGradientBrush(System.Windows.Media.Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]), System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
                                path_Marquee_16.Fill = new RadialGradientBrush(System.Windows.Media.Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]), System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
                                path_Marquee_17.Fill = new RadialGradientBrush(System.Windows.Media.Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]), System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
                                path_Marquee_18.Fill = new RadialGradientBrush(System.Windows.Media.Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]), System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
                                path_Marquee_20.Fill = new RadialGradientBrush(System.Windows.Media.Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]), System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
                                path_Marquee_24.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                break;
                            case "Animations_JCORSAIR_Marquee":
                                Main_Canvas.Visibility = Visibility.Hidden;
                                Marquee.Visibility = Visibility.Visible;
                                path_Marquee_1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                path_Marquee_2.Fill = new RadialGradientBrush(System.Windows.Media.Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]), System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
                                path_Marquee_3.Fill = new RadialGradientBrush(System.Windows.Media.Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]), System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
                                path_Marquee_4.Fill = new RadialGradientBrush(System.Windows.Media.Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]), System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
                                path_Marquee_5.Fill = new RadialGradientBrush(System.Windows.Media.Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]), System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
                                path_Marquee_7.Fill = new RadialGradientBrush(System.Windows.Media.Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]), System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
                                path_Marquee_8.Fill = new RadialGradientBrush(System.Windows.Media.Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]), System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
                                path_Marquee_9.Fill = new RadialGradientBrush(System.Windows.Media.Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]), System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
                                path_Marquee_11.Fill = new RadialGradientBrush(System.Windows.Media.Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]), System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
                                path_Marquee_12.Fill = new RadialGradientBrush(System.Windows.Media.Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]), System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
                                path_Marquee_14.Fill = new RadialGradientBrush(System.Windows.Media.Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]), System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
                                path_Marquee_15.Fill = new RadialGradientBrush(System.Windows.Media.Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]), System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
                                break;
                        }

                        // The key is the bare effect name with no "_i" suffix. The storyboard
                        // always goes into slot 0, which was stopped just above.
                        Array_Storyboard[0] = TryFindResource(ItemStylesName[In_StyleIndex]) as Storyboard;
                        if (Array_Storyboard[0] != null)
                            Array_Storyboard[0].Begin();
                    }
                }
            }
            else
            {
                    // Names such as Animation_Breathing resolve to a Style for the paths. The
                    // result may be null if no resource has that key.
                    StyleResource = TryFindResource(ItemStylesName[In_StyleIndex]) as Style;
                    // Same reset as in the Lighting branch: stop, tag "Stop", red fill,
                    // NoAnimation style, tag "Start", clear the flag.
                    if (Animations)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            if (Array_Storyboard[i] != null)
                                Array_Storyboard[i].Stop();
                        }

                        Path1.Tag = "Stop";
                        Path2.Tag = "Stop";
                        Path3.Tag = "Stop";
                        Path4.Tag = "Stop";
                        Path5.Tag = "Stop";
                        Path6.Tag = "Stop";
                        Path_jrgb1.Tag = "Stop";
                        Path_jrgb2.Tag = "Stop";

                        Path1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 00, 00));
                        Path2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 00, 00));
                        Path3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 00, 00));
                        Path4.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 00, 00));
                        Path5.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 00, 00));
                        Path6.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 00, 00));
                        Path_jrgb1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 00, 00));
                        Path_jrgb2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 00, 00));

                        Path1.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path2.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path3.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path4.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path5.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path6.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path_jrgb1.Style = TryFindResource("Animation_NoAnimation") as Style;
                        Path_jrgb2.Style = TryFindResource("Animation_NoAnimation") as Style;
                        
                        Path1.Tag = "Start";
                        Path2.Tag = "Start";
                        Path3.Tag = "Start";
                        Path4.Tag = "Start";
                        Path5.Tag = "Start";
                        Path6.Tag = "Start";
                        Path_jrgb1.Tag = "Start";
                        Path_jrgb2.Tag = "Start";

                        Animations = false;
                    }

                    // Music and MusicPOP always cover every area, even when the caller named one.
                    // They also set the flag, so the next Lighting or Style call resets the paths
                    // again.
                    if (ItemStylesName[In_StyleIndex].Equals("Animation_Music") || ItemStylesName[In_StyleIndex].Equals("Animation_MusicPOP"))
                    {
                        Animations = true;
                        In_AllArea = true;
                    }

                    // The order is: stop all storyboards, tag the paths "Stop", wait SleepTime,
                    // recolor, restyle, then tag them "Start". The recolor happens even when the
                    // Style is missing. In that case the paths keep their old style and stay
                    // tagged "Stop".
                    if (In_AllArea == true)
                    {
                        for (int i = 0; i < Array_Storyboard.Length; i++)
                        {
                            if (Array_Storyboard[i] != null)
                                Array_Storyboard[i].Stop();
                        }

                        Path1.Tag = "Stop";
                        Path2.Tag = "Stop";
                        Path3.Tag = "Stop";
                        Path4.Tag = "Stop";
                        Path5.Tag = "Stop";
                        Path6.Tag = "Stop";
                        Path_jrgb1.Tag = "Stop";
                        Path_jrgb2.Tag = "Stop";

                        // The pause separates the "Stop" tag from the style swap, so the two
                        // changes do not land at the same instant.
                        Thread.Sleep(SleepTime);

                        Path1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Path2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Path3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Path4.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Path5.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Path6.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Path_jrgb1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        Path_jrgb2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));

                        if (StyleResource != null)
                        {
                            Path1.Style = StyleResource;
                            Path2.Style = StyleResource;
                            Path3.Style = StyleResource;
                            Path4.Style = StyleResource;
                            Path5.Style = StyleResource;
                            Path6.Style = StyleResource;
                            Path_jrgb1.Style = StyleResource;
                            Path_jrgb2.Style = StyleResource;

                            Path1.Tag = "Start";
                            Path2.Tag = "Start";
                            Path3.Tag = "Start";
                            Path4.Tag = "Start";
                            Path5.Tag = "Start";
                            Path6.Tag = "Start";
                            Path_jrgb1.Tag = "Start";
                            Path_jrgb2.Tag = "Start";
                        }
                    }
                    else if(In_Area > -1)
                    {
                        // Only this area's storyboard slot is stopped. The other areas keep
                        // running.
                        if (Array_Storyboard[In_Area] != null)
                            Array_Storyboard[In_Area].Stop();
                        switch (In_Area)
                        {
                            // Area 0 covers four paths, Path3 to Path6, which are recolored and
                            // restyled together. Each later case handles one path.
                            case 0:
                                Path3.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Path4.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Path5.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                Path6.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                // When a Style was found, the swap is bracketed as for all areas:
                                // tag "Stop", wait, assign the Style, tag "Start". Without a
                                // Style, only the color changes.
                                if (StyleResource != null)
                                {
                                    Path3.Tag = "Stop";
                                    Path4.Tag = "Stop";
                                    Path5.Tag = "Stop";
                                    Path6.Tag = "Stop";
                                    Thread.Sleep(SleepTime);

                                    Path3.Style = StyleResource;
                                    Path4.Style = StyleResource;
                                    Path5.Style = StyleResource;
                                    Path6.Style = StyleResource;
                                    Path3.Tag = "Start";
                                    Path4.Tag = "Start";
                                    Path5.Tag = "Start";
                                    Path6.Tag = "Start";
                                }
                                break;
                            // Area 1 maps to Path2. The same recolor-then-restyle steps apply.
                            case 1:
                                Path2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    Path2.Tag = "Stop";
                                    Thread.Sleep(SleepTime);

                                    Path2.Style = StyleResource;
                                    Path2.Tag = "Start";
                                }
                                break;
                            // Area 2 maps to Path1. Areas 1 and 2 run in reverse path order.
                            case 2:
                                Path1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    Path1.Tag = "Stop";
                                    Thread.Sleep(SleepTime);

                                    Path1.Style = StyleResource;
                                    Path1.Tag = "Start";
                                }
                                break;
                            // Area 3 maps to Path_jrgb1.
                            case 3:
                                Path_jrgb1.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                                if (StyleResource != null)
                                {
                                    Path_jrgb1.Tag = "Stop";
                                    Thread.Sleep(SleepTime);

                                    Path_jrgb1.Style = StyleResource;
                                    Path_jrgb1.Tag = "Start";
                                }
                                break;
                            // Area 4 maps to Path_jrgb2, the last slot Array_Storyboard holds.
                            case 4:
                                Path_jrgb2.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(TransparentValue, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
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
        #endregion
    }
}
