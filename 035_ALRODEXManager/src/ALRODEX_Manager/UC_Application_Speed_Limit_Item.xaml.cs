/*
 * A WPF user control edits one application's speed limit as a whole kB/s number and reports it
 * through the handler passed to its constructor. The constructor shows the incoming value divided
 * by 8000. Typing, paste and space handling keep the text to digits. Losing focus parses the text
 * and calls the handler with the number, or with -1 when the box is empty. A separate element acts
 * as a blinking custom caret: it follows the text box caret and shows only while the box has
 * focus, and CheckAndResetMouseCaret builds its storyboard from the UI platform, which runs
 * between Loaded and Unloaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Runtime.CompilerServices;
using CS_CommonAPI;

namespace ALRODEX_Manager
{
    public partial class UC_Application_Speed_Limit_Item : UserControl
    {
        // 事件被觸發時運作的變數集合
        private event EventHandler Send_App_Speed_Limit_Item_Click_Handler;

        protected bool bMouseEnter = false;
        protected bool bGetFocused = false;

        /// <summary>
        /// Blink storyboard for the custom caret; it is null until CheckAndResetMouseCaret builds
        /// it and is replaced when the skin type changes, so the Loaded and Unloaded handlers check
        /// for null.
        /// </summary>
        private Storyboard sb_Main_Caret;


        public UC_Application_Speed_Limit_Item(EventHandler _Speed_Limit_Handler, long _iValue)
        {
            this.InitializeComponent();


            // A negative value leaves the box empty. Integer division truncates: 1,600,000 shows
            // as 200, and anything below 8000 shows as 0.
            if (_iValue >= 0)
                this.tb_App_Speed_Limit.Text = (_iValue / 8000).ToString();//speed to kB/s;

            // The stored handler later receives the parsed number as its sender argument.
            Send_App_Speed_Limit_Item_Click_Handler += _Speed_Limit_Handler;

            #region TextBox Custom Caret Related

            // Every caret or selection move repositions the custom caret so it tracks the real
            // one.
            tb_App_Speed_Limit.SelectionChanged += (sender, e) =>
            {
                MoveCustomCaret_H();
            };

            tb_App_Speed_Limit.LostFocus += (sender, e) =>
            {
                bo_Caret_imput_h.Visibility = Visibility.Hidden;
            };

            tb_App_Speed_Limit.GotFocus += (sender, e) =>
            {
                bo_Caret_imput_h.Visibility = Visibility.Visible;

                MoveCustomCaret_H();
            };

            // Builds the blink storyboard now, so the caret element's Loaded handler has one to
            // start.
            CheckAndResetMouseCaret();

            bo_Caret_imput_h.Loaded += (sender, e) =>
            {
                // Begin(this) resolves the animation's target name within this control's
                // namescope.
                if (sb_Main_Caret != null)
                    sb_Main_Caret.Begin(this);
            };

            bo_Caret_imput_h.Unloaded += (sender, e) =>
            {
                if (sb_Main_Caret != null)
                    sb_Main_Caret.Stop(this);
            };

            #endregion
        }

        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {
            bMouseEnter = true;
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            bMouseEnter = false;
        }

        private void UserControl_GotFocus(object sender, RoutedEventArgs e)
        {
            bGetFocused = true;
        }

        private void UserControl_LostFocus(object sender, RoutedEventArgs e)
        {
            bGetFocused = false;

            if (this.tb_App_Speed_Limit.Text != "")
            {
                // Reports the typed kB/s number as the sender argument, or -1 when the box is
                // empty; the text holds digits only, so Int64.TryParse sees no spaces or signs.
                // A run of digits too long for Int64 sends no value.
                Int64 iValue_K;
                if (Int64.TryParse(this.tb_App_Speed_Limit.Text, out iValue_K))
                {
                    this.Send_App_Speed_Limit_Item_Click_Handler(iValue_K, e);
                }
            }
            else if (this.tb_App_Speed_Limit.Text == "")
            {
                // -1 marks an empty box, matching the negative value the constructor treats as no
                // limit to display.
                this.Send_App_Speed_Limit_Item_Click_Handler(-1, e);
            }
        }



        private void tb_App_Speed_Limit_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (e.Text != "")
            {
                // Length is checked first so char.Parse never sees multi-character text, which it
                // would reject by throwing; "5" passes, while "a" and "12" are blocked.
                if (e.Text.Length > 1 || char.Parse(e.Text) < '0' || char.Parse(e.Text) > '9')
                {
                    e.Handled = true;

                    // Enter arrives as "\r" and moves focus to the previous element, taking focus
                    // off the box so the lost-focus handler reports the value.
                    if (e.Text == "\r")
                    {
                        var tb = sender as TextBox;
                        tb.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                    }
                    else
                    {
                        // Also strips any copies of the rejected text already in the box.
                        this.tb_App_Speed_Limit.Text = this.tb_App_Speed_Limit.Text.Replace(e.Text, "");
                    }
                }
            }
        }

        private void textBox_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Blocking paste keeps pasted non-digit text from getting past the PreviewTextInput
            // filter.
            if (e.Command == ApplicationCommands.Paste)
            {
                e.Handled = true;
            }
        }

        private void tb_App_Speed_Limit_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Removes any spaces so the text stays a plain run of digits for TryParse.
            tb_App_Speed_Limit.Text = tb_App_Speed_Limit.Text.Replace(" ", string.Empty);
        }


        #region Custom Caret Methods

        private void MoveCustomCaret_H()
        {
            // Before layout the returned rectangle can be empty, with infinite coordinates, so
            // each axis is applied only when it is finite.
            Point pos = tb_App_Speed_Limit.GetRectFromCharacterIndex(tb_App_Speed_Limit.CaretIndex).Location;

            if (!Double.IsInfinity(pos.X))
                Canvas.SetLeft(bo_Caret_imput_h, pos.X);
            if (!Double.IsInfinity(pos.Y))
                Canvas.SetTop(bo_Caret_imput_h, pos.Y);
        }

        /// <summary>
        /// Starts at -1; a storyboard is built only when the computed skin type differs from this
        /// stored value.
        /// </summary>
        int skintype = -1;

        private void CheckAndResetMouseCaret()
        {
            Color newColor = new Color();
            int newSkintype = -1;

            // Dark, blue and purple platforms get a white caret; every other platform gets a dark
            // one.
            if (DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.UIPlatform.DARK || DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.UIPlatform.BLUE || DataCenter.PlatformInfo.UI_Platform == (uint)DataCenter.UIPlatform.PURPLE)
            {
                newSkintype = (int)(DataCenter.ThemeSkinType.WHITE);
                newColor = (Color)ColorConverter.ConvertFromString("#FFFFFFFF");
            }
            else
            {
                newSkintype = (int)(DataCenter.ThemeSkinType.BLACK);
                newColor = (Color)ColorConverter.ConvertFromString("#FF131313");
            }

            // Rebuilding only on a change keeps repeated calls from Loaded from replacing the
            // storyboard with an identical one.
            if (skintype != newSkintype)
            {
                skintype = newSkintype;

                ColorAnimationUsingKeyFrames kf_anim = new ColorAnimationUsingKeyFrames();
                kf_anim.Duration = TimeSpan.FromSeconds(1);

                Color hideColor;
                hideColor = new Color();
                hideColor = (Color)ColorConverter.ConvertFromString("#00000000");
                // Each one-second cycle repeats forever: the caret colour shows from 0 s and turns
                // transparent at 0.75 s, so the caret is visible for three quarters of each
                // second.
                kf_anim.KeyFrames.Add(new DiscreteColorKeyFrame(hideColor, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0.75))));
                kf_anim.KeyFrames.Add(new DiscreteColorKeyFrame(newColor, KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0))));

                kf_anim.FillBehavior = FillBehavior.HoldEnd;
                kf_anim.RepeatBehavior = RepeatBehavior.Forever;

                // Assign the target name of the animation
                Storyboard.SetTargetName(kf_anim, "kf_anim");
                // The target named "kf_anim" must be a SolidColorBrush in this control's
                // namescope, because the animation drives its Color property.
                Storyboard.SetTargetProperty(kf_anim, new PropertyPath(System.Windows.Media.SolidColorBrush.ColorProperty));

                Storyboard sb_temp = new Storyboard();
                sb_temp.Children.Add(kf_anim);

                sb_Main_Caret = null;
                sb_Main_Caret = sb_temp;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Re-checks the platform on each load and rebuilds the storyboard if the skin type
            // changed.
            CheckAndResetMouseCaret();
        }

        #endregion
    }
}
