/*
 * A WPF user control that shows four selectable LED zones, each made of a RadioButton and a
 * highlight Rectangle that share the same index, plus a preview area that plays a lighting effect.
 * Mouse and check events on the radio buttons do not change any visuals themselves. They store the
 * zone index in shared MainData fields and invoke a callback that the host assigns. The host is
 * then expected to call SetMouseEnterStyle, SetMouseLeaveStyle or SetCheckedStyle, which read
 * those same MainData fields. SetStyleEffect stops any running storyboards and recolours the
 * shapes. It then starts either a Storyboard resource or a Style resource, chosen by position in
 * ItemStylesName.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Collections.Generic;
using System.Windows.Shapes;
using System.Threading;
using System.Windows.Markup;
using System.Windows.Controls.Primitives;
using System.CodeDom.Compiler;
namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// 圖案 : UC_Panel_B926_1.xaml
    /// 排程 : UC_Panel_B926_1.cs
    /// </summary>
    public partial class UC_Panel_B926_1 : UserControl
    {
        public UC_Panel_B926_1()
        {
            this.InitializeComponent();

            // The order of these adds fixes each rectangle's index (Rect1 is 0, Rect4 is 3). It
            // must match the order of listRadio below, because both lists are indexed with the
            // same MainData index.
            this.listRest.Add(this.Rect1);
            this.listRest.Add(this.Rect2);
            this.listRest.Add(this.Rect3);
            this.listRest.Add(this.Rect4);

            this.listRadio.Add(this.LED1);
            this.listRadio.Add(this.LED2);
            this.listRadio.Add(this.LED3);
            this.listRadio.Add(this.LED4);


            // Each radio button's Tag holds its own index as a string. The mouse handlers convert
            // it back, so LED3 gets "2" and reports index 2.
            for (int iCount = 0; iCount < this.listRadio.Count; iCount++)
            {
                this.listRadio[iCount].Tag = iCount.ToString();
                this.listRadio[iCount].MouseEnter += new System.Windows.Input.MouseEventHandler(this.UC_Panel_B926_1_MouseEnter);
                this.listRadio[iCount].MouseLeave += new System.Windows.Input.MouseEventHandler(this.UC_Panel_B926_1_MouseLeave);
                // All four buttons share these handlers. The sender tells them apart: by Tag for
                // the mouse events and by Name for Checked.
                this.listRadio[iCount].Checked += new System.Windows.RoutedEventHandler(this.UC_Panel_B926_1_Checked);
            }
        }
        #region 與主視窗交互的地方
        bool Animations = false;
        Style StyleResource;
        /// <summary>
        /// Three slots are stopped on every SetStyleEffect call, but only slot 0 is ever assigned
        /// here. The other slots stay null and are skipped by the null check.
        /// </summary>
        Storyboard[] Array_Storyboard = new Storyboard[3];
        List<System.Windows.Shapes.Rectangle> listRest = new List<System.Windows.Shapes.Rectangle>();
        List<System.Windows.Controls.RadioButton> listRadio = new List<System.Windows.Controls.RadioButton>();
        /// <summary>
        /// Passed to Thread.Sleep in SetStyleEffect, so each effect change blocks the calling
        /// thread for this many milliseconds before the new effect starts.
        /// </summary>
        int SleepTime = 10;
        /// <summary>
        /// In_StyleIndex indexes this table, so an index past its 15 entries throws
        /// IndexOutOfRangeException. Names that start with "Animations" are looked up as Storyboard
        /// resources. All others, including "Animation_Off" (singular), are looked up as Style
        /// resources.
        /// </summary>
        string[] ItemStylesName =
        new string[]
        {
            "Animation_Off", //0
            "Animations_Default", //1
            "Animations_Rainbow", //2
            "Animations_JCORSAIR_RainbowWave", //3
            "Animations_JCORSAIR_Clock", //4
            "Animations_Random",
            "Animation_NoAnimation",
            "Animation_Breathing",
            "Animations_Lightning",
            "Animations_JCORSAIR_Visor",
            "Animation_Flashing",
            "Animations_RainbowFlashing",
            "Animations_Marquee",
            "Animations_Meteor",
            "Animation_Music",
        };

        /// <summary>
        /// Maps the checked button to index 0 to 3 by comparing names rather than reading Tag. It
        /// stores the index before invoking CheckedCallback so the callback can read it. If
        /// CheckedCallback has not been assigned, Invoke on a null delegate throws
        /// NullReferenceException.
        /// </summary>
        private void UC_Panel_B926_1_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            string iName = ((RadioButton)sender).Name;
            if (iName == this.LED1.Name)
            {
                MainData.iCheckedCallBackIndex = 0;
                this.CheckedCallback.Invoke();
            }
            else if (iName == this.LED2.Name)
            {
                MainData.iCheckedCallBackIndex = 1;
                this.CheckedCallback.Invoke();

            }
            else if (iName == this.LED3.Name)
            {
                MainData.iCheckedCallBackIndex = 2;
                this.CheckedCallback.Invoke();

            }
            else if (iName == this.LED4.Name)
            {
                MainData.iCheckedCallBackIndex = 3;
                this.CheckedCallback.Invoke();
            }
        }

        private void UC_Panel_B926_1_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The Tag string set in the constructor is parsed back to an int, for example "0"
            // becomes 0. The index is written before MouseLeaveCallback runs, so the host's later
            // call to SetMouseLeaveStyle sees it.
            MainData.iLeaveCallBackIndex = Convert.ToInt32(((RadioButton)sender).Tag);
            this.MouseLeaveCallback.Invoke();
        }

        private void UC_Panel_B926_1_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            MainData.iEnterCallBackIndex = Convert.ToInt32(((RadioButton)sender).Tag);
            // Same pattern as MouseLeave. MouseEnterCallback must be assigned before the pointer
            // first enters a button, or Invoke throws.
            this.MouseEnterCallback.Invoke();
        }
        /// <summary>
        /// Shows the hover highlight at opacity 0.2 on the rectangle whose index was last stored by
        /// the MouseEnter handler.
        /// </summary>
        public void SetMouseEnterStyle()
        {
            this.listRest[MainData.iEnterCallBackIndex].Opacity = 0.2;
        }
        /// <summary>
        /// On leave, a checked zone keeps a faint 0.1 highlight and an unchecked zone returns to 0.
        /// For example, leaving LED2 while it is checked sets Rect2 to 0.1.
        /// </summary>
        public void SetMouseLeaveStyle()
        {
            if (this.listRadio[MainData.iLeaveCallBackIndex].IsChecked.Value)
            {
                this.listRest[MainData.iLeaveCallBackIndex].Opacity = 0.1;
            }
            else
            {
                this.listRest[MainData.iLeaveCallBackIndex].Opacity = 0;
            }
        }
        /// <summary>
        /// Setting IsChecked to true on a button that was not already checked raises Checked again,
        /// which re-enters the Checked handler and CheckedCallback. Afterwards every rectangle is
        /// cleared, including any hover or checked highlight.
        /// </summary>
        public void SetCheckedStyle()
        {
            this.listRadio[MainData.iCheckedCallBackIndex].IsChecked = true;
            foreach (Rectangle iRect in this.listRest)
            {
                iRect.Opacity = 0;
            }
        }
        /// <summary>
        /// Backing fields for the three host callbacks. The object each callback returns is ignored
        /// by the handlers.
        /// </summary>
        System.Func<object> mouse_enter_Callback;
        System.Func<object> mouse_leave_Callback;
        System.Func<object> checked_Callback;

        public System.Func<object> MouseEnterCallback
        {
            get
            {
                return this.mouse_enter_Callback;
            }
            set
            {
                this.mouse_enter_Callback = value;
            }
        }
        public System.Func<object> MouseLeaveCallback
        {
            get
            {
                return this.mouse_leave_Callback;
            }
            set
            {
                this.mouse_leave_Callback = value;
            }
        }
        public System.Func<object> CheckedCallback
        {
            get
            {
                return this.checked_Callback;
            }
            set
            {
                this.checked_Callback = value;
            }
        }


        #endregion
        #region 改變 按鈕 與 動畫

        /// <summary>
        /// Resets every highlight to transparent and unchecks all four radio buttons. Unchecking
        /// raises no Checked event, so no callback runs.
        /// </summary>
        public void ClearAllRect()
        {
            foreach (Rectangle iItem in this.listRest)
            {
                iItem.Opacity = 0;
            }
            foreach (RadioButton iItem in this.listRadio)
            {
                iItem.IsChecked = false;
            }
        }
        /// <summary>
        /// In_ColorValue must hold at least three bytes, read as red, green and blue. In_Area is
        /// not read here. In_AllArea only matters for the NoAnimation and Breathing styles.
        /// </summary>
        public void SetStyleEffect(bool In_AllArea, int In_Area, int In_StyleIndex, byte[] In_ColorValue)
        {
            //停止動畫
            for (int iCount = 0; iCount < this.Array_Storyboard.Length; iCount++)
            {
                // Slots start as null and only slot 0 is filled, so this check keeps the loop from
                // calling Stop on null.
                if (this.Array_Storyboard[iCount] != null)
                {
                    this.Array_Storyboard[iCount].Stop();
                }
            }

            //設置透明度
            byte colorAlpha = (byte)153;
            // The shapes named V_ and A_Path3 get alpha 153 (about 60%), and the other shapes get
            // 204 (about 80%).
            byte colorAlpha2 = (byte)204;
            // Pure black (0,0,0) makes both alphas 0. This hides every fill, including the
            // Lightning and Random effects that otherwise use fixed red.
            if (In_ColorValue[0] == 0 && In_ColorValue[1] == 0 && In_ColorValue[2] == 0)
            {
                colorAlpha = (byte)0; colorAlpha2 = (byte)0;
            }

            // The animation layer is hidden first and made visible again only in the Storyboard
            // branch. A Style effect therefore never shows this layer.
            this.Animation.Visibility = Visibility.Hidden;
            if (this.ItemStylesName[In_StyleIndex].IndexOf("Animations") == 0)
            {
                Thread.Sleep(this.SleepTime);
                // Only these four effects recolour shapes. Other storyboard effects, such as
                // Default or Rainbow, start with whatever colours their resources define.
                switch (this.ItemStylesName[In_StyleIndex])
                {
                    case "Animations_Marquee":
                        this.V_Marquee.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.V_Marquee1.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.V_Marquee2.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.V_Marquee3.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.Marquee0.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.Marquee1.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Meteor":
                        this.V_WaterDrop.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.V_WaterDrop1.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.V_WaterDrop2.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.V_WaterDrop3.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.WaterDrop0.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.WaterDrop1.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        break;
                    case "Animations_Lightning":
                        // Lightning ignores In_ColorValue and always uses red, with only the alpha
                        // taken from the check above.
                        this.V_Lightning.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha, 255, 0, 0));
                        this.V_Lightning1.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha2, 255, 0, 0));
                        this.V_Lightning2.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha2, 255, 0, 0));
                        this.V_Lightning3.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha2, 255, 0, 0));
                        this.Lightning0.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha2, 255, 0, 0));
                        this.Lightning1.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha2, 255, 0, 0));
                        break;
                    case "Animations_Random":
                        // Random paints every animated shape group red: the Marquee, WaterDrop,
                        // Lightning and Flashing_Breathing shapes.
                        this.V_Marquee.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha, 255, 0, 0));
                        this.V_Marquee1.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha2, 255, 0, 0));
                        this.V_Marquee2.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha2, 255, 0, 0));
                        this.V_Marquee3.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha2, 255, 0, 0));
                        this.Marquee0.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha2, 255, 0, 0));
                        this.Marquee1.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha2, 255, 0, 0));

                        this.V_WaterDrop.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha, 255, 0, 0));
                        this.V_WaterDrop1.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha2, 255, 0, 0));
                        this.V_WaterDrop2.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha2, 255, 0, 0));
                        this.V_WaterDrop3.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha2, 255, 0, 0));
                        this.WaterDrop0.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha2, 255, 0, 0));
                        this.WaterDrop1.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha2, 255, 0, 0));

                        this.V_Lightning.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha, 255, 0, 0));
                        this.V_Lightning1.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha2, 255, 0, 0));
                        this.V_Lightning2.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha2, 255, 0, 0));
                        this.V_Lightning3.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha2, 255, 0, 0));
                        this.Lightning0.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha2, 255, 0, 0));
                        this.Lightning1.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha2, 255, 0, 0));

                        this.V_Flashing_Breathing.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha, 255, 0, 0));
                        this.V_Flashing_Breathing1.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha2, 255, 0, 0));
                        this.V_Flashing_Breathing2.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha2, 255, 0, 0));
                        this.V_Flashing_Breathing3.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha2, 255, 0, 0));
                        this.F_Flashing_Breathing.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha2, 255, 0, 0));
                        break;
                    default:
                        break;
                }
                this.Animation.Visibility = Visibility.Visible;
                // TryFindResource returns null when no Storyboard has this name. In that case
                // nothing plays, but the animation layer stays visible.
                this.Array_Storyboard[0] = this.TryFindResource(this.ItemStylesName[In_StyleIndex]) as Storyboard;
                if (this.Array_Storyboard[0] != null)
                {
                    this.Array_Storyboard[0].Begin();
                }
            }
            else
            {
                // For the Style branch, a missing resource leaves StyleResource null. The fills
                // below are still updated either way.
                this.StyleResource = this.TryFindResource(this.ItemStylesName[In_StyleIndex]) as Style;
                // Only NoAnimation and Breathing can show a different colour per zone. Every other
                // style always uses the single In_ColorValue colour.
                if (this.ItemStylesName[In_StyleIndex] == "Animation_NoAnimation" || this.ItemStylesName[In_StyleIndex] == "Animation_Breathing")
                {
                    if (In_AllArea == true)
                    {

                        this.A_Path.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.A_Path1.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.A_Path2.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.A_Path3.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                        this.A_Path4.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    }
                    else
                    {
                        // Per-zone colours come from the main window's table, and each entry needs
                        // three bytes. A_Path takes entry 3, A_Path1 takes entry 0, A_Path2 and
                        // A_Path3 both take entry 1, and A_Path4 takes entry 2.
                        this.A_Path.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha2, MainData.main_window.Array_B926MultiColorValue[3][0], MainData.main_window.Array_B926MultiColorValue[3][1], MainData.main_window.Array_B926MultiColorValue[3][2]));
                        this.A_Path1.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha2, MainData.main_window.Array_B926MultiColorValue[0][0], MainData.main_window.Array_B926MultiColorValue[0][1], MainData.main_window.Array_B926MultiColorValue[0][2]));
                        this.A_Path2.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha2, MainData.main_window.Array_B926MultiColorValue[1][0], MainData.main_window.Array_B926MultiColorValue[1][1], MainData.main_window.Array_B926MultiColorValue[1][2]));
                        this.A_Path3.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha, MainData.main_window.Array_B926MultiColorValue[1][0], MainData.main_window.Array_B926MultiColorValue[1][1], MainData.main_window.Array_B926MultiColorValue[1][2]));
                        this.A_Path4.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha2, MainData.main_window.Array_B926MultiColorValue[2][0], MainData.main_window.Array_B926MultiColorValue[2][1], MainData.main_window.Array_B926MultiColorValue[2][2]));
                    }
                }
                else
                {
                    // Styles other than NoAnimation and Breathing use one colour for all five
                    // paths, with A_Path3 again at the lower alpha.
                    this.A_Path.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.A_Path1.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.A_Path2.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.A_Path3.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                    this.A_Path4.Fill = new SolidColorBrush(Color.FromArgb(colorAlpha2, In_ColorValue[0], In_ColorValue[1], In_ColorValue[2]));
                }
                // When the Style is missing, the paths keep their previous Style and Tag, and only
                // their fills change.
                if (this.StyleResource != null)
                {
                    // The Tag of each path is set to "Stop" before the new Style is assigned and
                    // to "Start" afterwards. After this block every path carries "Start", whatever
                    // it held before.
                    this.A_Path.Tag = "Stop";
                    this.A_Path1.Tag = "Stop";
                    this.A_Path2.Tag = "Stop";
                    this.A_Path3.Tag = "Stop";
                    this.A_Path4.Tag = "Stop";
                    // Blocks the calling thread for SleepTime milliseconds between the "Stop"
                    // tagging and the Style assignment.
                    Thread.Sleep(this.SleepTime);
                    this.A_Path.Style = this.StyleResource;
                    this.A_Path1.Style = this.StyleResource;
                    this.A_Path2.Style = this.StyleResource;
                    this.A_Path3.Style = this.StyleResource;
                    this.A_Path4.Style = this.StyleResource;
                    this.A_Path.Tag = "Start";
                    this.A_Path1.Tag = "Start";
                    this.A_Path2.Tag = "Start";
                    this.A_Path3.Tag = "Start";
                    this.A_Path4.Tag = "Start";
                }
            }
        }
        #endregion
    }
}
