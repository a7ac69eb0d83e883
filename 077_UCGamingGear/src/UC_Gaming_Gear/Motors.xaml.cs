/*
 * Lets the user set left and right vibration motor strengths from 0 to 100, either by dragging two
 * sliders or by typing into a text box tied to each slider through its Tag ("TL" or "TR"). Typed
 * text is checked, clamped and pushed into the slider and view model on Enter or when the box
 * loses focus, while slider input is committed on mouse release. The commit paths share one order:
 * write the view model, request a save and run the shared save command, copy both values into the
 * info panel held by DataCenter, then send action strings through the main window. Loading reads
 * the stored profile back into the sliders without saving or sending anything.
 */
using TELBELIO.PELRAVEL.NextGeneration.Core.Services;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using UC_Gaming_Gear.PELRAVELGamePadModels;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// Motors.xaml 的互動邏輯
    /// </summary>
    public partial class Motors : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Created in the constructor and used as the DataContext; handlers write motor values into
        /// it, and loading reads Profile.MotorModule from it.
        /// </summary>
        public MotorsViewModel ViewModel { get; set; }

        public Motors()
        {
            InitializeComponent();
            ViewModel = new MotorsViewModel();
            // Setting the DataContext after creating the view model lets the XAML bindings resolve
            // against this instance.
            this.DataContext = ViewModel;
        }


        /// <summary>
        /// Copies the left slider's value into its text box with the double's default ToString, so
        /// 50 shows as "50"; nothing is saved here, and any exception is ignored.
        /// </summary>
        private void Slider_LeftImpluseTrigger_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                Slider_LeftImpluseTrigger_Valuebox.Text = Slider_LeftImpluseTrigger.Value.ToString();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Same copying for the right slider and its text box.
        /// </summary>
        private void Slider_RightImpluseTrigger_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                Slider_RightImpluseTrigger_Valuebox.Text = Slider_RightImpluseTrigger.Value.ToString();
            }
            catch (Exception)
            {
            }

        }


        /// <summary>
        /// Commits both sliders when the left mouse button is released, so a drag saves and
        /// notifies once at its end rather than at every intermediate value.
        /// </summary>
        private void Slider_Trigger_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Thumb_DragCompleted();
        }

        /// <summary>
        /// Commit path for slider input; it reads both sliders, not just the one that moved, so the
        /// saved pair matches what is on screen.
        /// </summary>
        private void Thumb_DragCompleted()
        {
            try
            {
                // Convert.ToByte rounds the double to the nearest integer with halves to even
                // (42.5 gives 42, 43.5 gives 44), and throws OverflowException outside 0–255,
                // which the catch below logs.
                ViewModel.LeftMotorValue = Convert.ToByte(Slider_LeftImpluseTrigger.Value);
                ViewModel.RightMotorValue = Convert.ToByte(Slider_RightImpluseTrigger.Value);

                // Both values are assigned above before either save call runs, so both calls see
                // the new pair.
                ViewModel.Instance_OnRequestToSave();
                DataCenter._GC300W.entry.SaveCommand.Execute(null);

                // Keeps the info panel of DataCenter's GC300W instance in step with the rounded
                // view-model values.
                DataCenter._GC300W.GC300W_INFO.INFO_LeftImpulseMotorINFO_VibrationStrengthValue.Text = ViewModel.LeftMotorValue.ToString();
                DataCenter._GC300W.GC300W_INFO.INFO_RightImpulseMotorINFO_VibrationStrengthValue.Text = ViewModel.RightMotorValue.ToString();

                // Dispatcher.Invoke runs the two sends synchronously on this control's UI thread
                // before the method returns.
                this.Dispatcher.Invoke(() =>
                {
                    // The action text is the fixed prefix followed by the slider's double as text;
                    // a value of 40 sends the prefix ending in "ChangeTo40".
                    DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEGC300W_Vibration_Left_ChangeTo" + Slider_LeftImpluseTrigger.Value.ToString());
                    DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEGC300W_Vibration_Right_ChangeTo" + Slider_RightImpluseTrigger.Value.ToString());
                });

              
            }
            catch (Exception ex)
            {
                // A failure at any step above is logged with its inner exception, source and
                // message, and the steps after it are skipped.
                DataCenter._MainWindow.ErrorLogMessagePrint("Function : Thumb_DragCompleted\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
            }
        }


        /// <summary>
        /// Accepts text only when it contains no character outside 0–9; "12" passes and "1a" fails,
        /// and the empty string passes because the pattern needs at least one disallowed character
        /// to match.
        /// </summary>
        private static bool IsTextAllowed(string text)
        {
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[^0-9]+"); //regex that matches disallowed text
            return !regex.IsMatch(text);
        }
        /// <summary>
        /// Marking the event handled drops the typed text, so minus signs, decimal points and
        /// letters are not added to the box by typing.
        /// </summary>
        private void MyTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !IsTextAllowed(e.Text);
        }

        /// <summary>
        /// Treats Enter as a commit of the typed value; Back and Delete are left unhandled so they
        /// still edit the text, and other keys pass through untouched.
        /// </summary>
        private void MyTextBox_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Back || e.Key == Key.Delete)
                {
                    e.Handled = false;
                }
                else if (e.Key == Key.Return)
                {
                    if (sender is System.Windows.Controls.TextBox textBox)
                    {
                        if (!string.IsNullOrEmpty(textBox.Text) && !string.IsNullOrWhiteSpace(textBox.Text))
                        {
                            // Text that int.TryParse cannot read, such as "99999999999", which
                            // overflows Int32, restores the box from its slider instead of
                            // committing.
                            if (IsNumeric(textBox.Text))
                            {
                                if (int.TryParse(textBox.Text, out int result))
                                {
                                    // Clamps the value into the slider range 0–100, so "150"
                                    // becomes "100"; values inside the range keep the typed text.
                                    if (result < 0)
                                    {
                                        textBox.Text = "0";
                                    }
                                    else if (result > 100)
                                    {
                                        textBox.Text = "100";
                                    }
                                }
                                else
                                {
                                    textBox.Text = "0";
                                }

                                // The Tag picks which slider and view-model value receive the
                                // number; a box with any other Tag still reaches the save and send
                                // steps below, with the values unchanged.
                                if (textBox.Tag is string key)
                                {
                                    switch (key)
                                    {
                                        case "TL":
                                            // The slider is set before the view model, and the SDK
                                            // sends below read the slider values, not the view
                                            // model.
                                            Slider_LeftImpluseTrigger.Value = Convert.ToInt32(textBox.Text);
                                            ViewModel.LeftMotorValue = Convert.ToInt32(textBox.Text);
                                            break;

                                        case "TR":
                                            Slider_RightImpluseTrigger.Value = Convert.ToInt32(textBox.Text);
                                            ViewModel.RightMotorValue = Convert.ToInt32(textBox.Text);
                                            break;
                                    }
                                }

                                // Same save, info-panel and SDK sequence as the drag commit, but
                                // the typed integer is stored without Convert.ToByte and the sends
                                // are made directly rather than through the Dispatcher.
                                ViewModel.Instance_OnRequestToSave();
                                DataCenter._GC300W.entry.SaveCommand.Execute(null);

                                DataCenter._GC300W.GC300W_INFO.INFO_LeftImpulseMotorINFO_VibrationStrengthValue.Text = ViewModel.LeftMotorValue.ToString();
                                DataCenter._GC300W.GC300W_INFO.INFO_RightImpulseMotorINFO_VibrationStrengthValue.Text = ViewModel.RightMotorValue.ToString();

                                DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEGC300W_Vibration_Left_ChangeTo" + Slider_LeftImpluseTrigger.Value.ToString());
                                DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEGC300W_Vibration_Right_ChangeTo" + Slider_RightImpluseTrigger.Value.ToString());
                            }
                            else
                            {
                                if (textBox.Tag is string key)
                                {
                                    switch (key)
                                    {
                                        case "TL":
                                            textBox.Text = Slider_LeftImpluseTrigger.Value.ToString();
                                            break;

                                        case "TR":
                                            textBox.Text = Slider_RightImpluseTrigger.Value.ToString();
                                            break;
                                    }
                                }
                            }

                        }
                        else
                        {
                            if (textBox.Tag is string key)
                            {
                                switch (key)
                                {
                                    case "TL":
                                        textBox.Text = Slider_LeftImpluseTrigger.Value.ToString();
                                        break;

                                    case "TR":
                                        textBox.Text = Slider_RightImpluseTrigger.Value.ToString();
                                        break;
                                }
                            }
                        }
                    }
                    // Handling Enter stops the key from routing further on every Return press,
                    // whether or not a value was committed.
                    e.Handled = true;
                }
            }
            catch
            {

            }
        }



        /// <summary>
        /// True when the text parses as Int32 under the current culture; with int.TryParse
        /// defaults, surrounding whitespace and a leading sign are accepted.
        /// </summary>
        private bool IsNumeric(string text)
        {
            return int.TryParse(text, out _);
        }

        /// <summary>
        /// Shows the custom caret for the focused box and places it at the current caret index;
        /// only the TL and TR boxes have a caret step here.
        /// </summary>
        private void Slider_Valuebox_GotFocus(object sender, RoutedEventArgs e)
        {
            if (sender is System.Windows.Controls.TextBox textBox)
            {
                if (textBox.Tag is string key)
                {
                    switch (key)
                    {
                        case "TL":
                            Caret_TL.Visibility = Visibility.Visible;
                            MoveCustomCaret_TL();
                            break;

                        case "TR":
                            Caret_TR.Visibility = Visibility.Visible;
                            MoveCustomCaret_TR();
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the custom caret following the text caret as the selection or caret index changes.
        /// </summary>
        private void Slider_Valuebox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            if (sender is System.Windows.Controls.TextBox textBox)
            {
                if (textBox.Tag is string key)
                {
                    switch (key)
                    {
                        case "TL":
                            MoveCustomCaret_TL();
                            break;

                        case "TR":
                            MoveCustomCaret_TR();
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Leaving a box hides its caret, then runs the same check, clamp and commit steps as
        /// Enter, so a value is committed even if Enter is never pressed; leaving the box after an
        /// Enter commit repeats the save and the sends.
        /// </summary>
        private void Slider_Valuebox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (sender is System.Windows.Controls.TextBox textBox)
            {
                if (textBox.Tag is string caretKey)
                {
                    switch (caretKey)
                    {
                        case "TL":
                            Caret_TL.Visibility = Visibility.Hidden;
                            break;
                        case "TR":
                            Caret_TR.Visibility = Visibility.Hidden;
                            break;
                        // For the BL and BR Tags only the caret step applies; the value switches
                        // below match only TL and TR.
                        case "BL":
                            Caret_BL.Visibility = Visibility.Hidden;
                            break;
                        case "BR":
                            Caret_BR.Visibility = Visibility.Hidden;
                            break;
                    }
                }

                if (!string.IsNullOrEmpty(textBox.Text) && !string.IsNullOrWhiteSpace(textBox.Text))
                {
                    if (IsNumeric(textBox.Text))
                    {
                        // Clamping works as in the Enter path: "-5" becomes "0" and "250" becomes
                        // "100".
                        if (int.TryParse(textBox.Text, out int result))
                        {
                            if (result < 0)
                            {
                                textBox.Text = "0";
                            }
                            else if (result > 100)
                            {
                                textBox.Text = "100";
                            }
                        }
                        else
                        {
                            textBox.Text = "0";
                        }

                        if (textBox.Tag is string key)
                        {
                            switch (key)
                            {
                                case "TL":
                                    Slider_LeftImpluseTrigger.Value = Convert.ToInt32(textBox.Text);
                                    ViewModel.LeftMotorValue = Convert.ToInt32(textBox.Text);
                                    break;

                                case "TR":
                                    Slider_RightImpluseTrigger.Value = Convert.ToInt32(textBox.Text);
                                    ViewModel.RightMotorValue = Convert.ToInt32(textBox.Text);
                                    break;
                            }
                        }
                        // The commit runs after the Tag switch, so both sliders hold their final
                        // values when the sends read them.
                        ViewModel.Instance_OnRequestToSave();
                        DataCenter._GC300W.entry.SaveCommand.Execute(null);

                        DataCenter._GC300W.GC300W_INFO.INFO_LeftImpulseMotorINFO_VibrationStrengthValue.Text = ViewModel.LeftMotorValue.ToString();
                        DataCenter._GC300W.GC300W_INFO.INFO_RightImpulseMotorINFO_VibrationStrengthValue.Text = ViewModel.RightMotorValue.ToString();

                        DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEGC300W_Vibration_Left_ChangeTo" + Slider_LeftImpluseTrigger.Value.ToString());
                        DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEGC300W_Vibration_Right_ChangeTo" + Slider_RightImpluseTrigger.Value.ToString());
                    }
                    else
                    {
                        if (textBox.Tag is string key)
                        {
                            switch (key)
                            {
                                case "TL":
                                    textBox.Text = Slider_LeftImpluseTrigger.Value.ToString();
                                    break;
                                case "TR":
                                    textBox.Text = Slider_RightImpluseTrigger.Value.ToString();
                                    break;
                            }
                        }
                    }

                }
                else
                {
                    // Empty or whitespace-only text is discarded, and the box shows its slider's
                    // value again.
                    if (textBox.Tag is string key)
                    {
                        switch (key)
                        {
                            case "TL":
                                textBox.Text = Slider_LeftImpluseTrigger.Value.ToString();
                                break;
                            case "TR":
                                textBox.Text = Slider_RightImpluseTrigger.Value.ToString();
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves the right caret to the rectangle that GetRectFromCharacterIndex returns for the
        /// caret index, in the text box's coordinates.
        /// </summary>
        private void MoveCustomCaret_TR()
        {
            Point caretPosition = Slider_RightImpluseTrigger_Valuebox.GetRectFromCharacterIndex(Slider_RightImpluseTrigger_Valuebox.CaretIndex).Location;
            // Before layout that rectangle can be Rect.Empty, whose coordinates are infinite; such
            // an axis is skipped, and the caret keeps its previous position on it.
            if (!double.IsInfinity(caretPosition.X))
            {
                Canvas.SetLeft(Caret_TR, caretPosition.X);
            }
            if (!double.IsInfinity(caretPosition.Y))
            {
                Canvas.SetTop(Caret_TR, caretPosition.Y);
            }
        }

        /// <summary>
        /// Same positioning for the left box and its caret.
        /// </summary>
        private void MoveCustomCaret_TL()
        {
            Point caretPosition = Slider_LeftImpluseTrigger_Valuebox.GetRectFromCharacterIndex(Slider_LeftImpluseTrigger_Valuebox.CaretIndex).Location;
            if (!double.IsInfinity(caretPosition.X))
            {
                Canvas.SetLeft(Caret_TL, caretPosition.X);
            }
            if (!double.IsInfinity(caretPosition.Y))
            {
                Canvas.SetTop(Caret_TL, caretPosition.Y);
            }
        }

        /// <summary>
        /// Resets both motors to 50 and commits them; unlike the other commit paths, it sends one
        /// default action rather than a value for each side.
        /// </summary>
        private void Button_Trigger_Default_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int defaultValue = 50;

                Slider_LeftImpluseTrigger.Value = defaultValue;
                Slider_RightImpluseTrigger.Value = defaultValue;

                // The values are read back from the sliders, so the view model gets whatever value
                // the sliders now hold.
                ViewModel.LeftMotorValue = Convert.ToByte(Slider_LeftImpluseTrigger.Value);
                ViewModel.RightMotorValue = Convert.ToByte(Slider_RightImpluseTrigger.Value);

                ViewModel.Instance_OnRequestToSave();
                DataCenter._GC300W.entry.SaveCommand.Execute(null);

                DataCenter._GC300W.GC300W_INFO.INFO_LeftImpulseMotorINFO_VibrationStrengthValue.Text = ViewModel.LeftMotorValue.ToString();
                DataCenter._GC300W.GC300W_INFO.INFO_RightImpulseMotorINFO_VibrationStrengthValue.Text = ViewModel.RightMotorValue.ToString();


                DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEGC300W_Vibration_Defualt");
            }
            catch (Exception ex)
            {
                // Logged in the same format as the drag commit, with this handler's name.
                DataCenter._MainWindow.ErrorLogMessagePrint("Function : Button_Trigger_Default_Click\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source +
                    "\n\tMessage : " + ex.Message + "\n");
            }
        }

        /// <summary>
        /// Shows the vibration hint while the pointer is over the button.
        /// </summary>
        private void Button_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Vibration_Hint.Visibility = Visibility.Visible;
        }

        private void Button_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Hidden, unlike Collapsed, keeps the hint's layout space reserved while it is
            // invisible.
            Vibration_Hint.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Asks the shared service to load the profile, then copies the stored motor values into
        /// the sliders and the info panel.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                AppServices.Instance.LoadProfile(null);
                // A null view model, Profile or MotorModule skips every UI update without logging.
                if (ViewModel?.Profile?.MotorModule == null) return;

                // UI 初始化
                Slider_LeftImpluseTrigger.Value = ViewModel.Profile.MotorModule.LeftMotorValue;
                // Assigning slider values here does not save or send anything; the handlers above
                // do that only on mouse release, Enter, focus loss or the default button.
                Slider_RightImpluseTrigger.Value = ViewModel.Profile.MotorModule.RightMotorValue;

                // The info panel is updated only when DataCenter already holds a GC300W with its
                // info view.
                if (DataCenter._GC300W?.GC300W_INFO != null)
                {
                    DataCenter._GC300W.GC300W_INFO.INFO_LeftImpulseMotorINFO_VibrationStrengthValue.Text =
                        ViewModel.Profile.MotorModule.LeftMotorValue.ToString();
                    DataCenter._GC300W.GC300W_INFO.INFO_RightImpulseMotorINFO_VibrationStrengthValue.Text =
                        ViewModel.Profile.MotorModule.RightMotorValue.ToString();
                }
            }
            catch (Exception ex)
            {
                // Uses the log overload that takes a tag and the exception, not the formatted
                // string used by the input handlers.
                DataCenter._MainWindow?.ErrorLogMessagePrint("Motors-UserControl_Loaded", ex);
            }
        }


        /// <summary>
        /// Public copy of the Loaded steps that differs only in its log tag, so callers outside
        /// this control can re-sync the sliders and info panel from the profile.
        /// </summary>
        public void UserControl_ReLoaded()
        {
            try
            {
                AppServices.Instance.LoadProfile(null);
                if (ViewModel?.Profile?.MotorModule == null) return;

                Slider_LeftImpluseTrigger.Value = ViewModel.Profile.MotorModule.LeftMotorValue;
                Slider_RightImpluseTrigger.Value = ViewModel.Profile.MotorModule.RightMotorValue;

                if (DataCenter._GC300W?.GC300W_INFO != null)
                {
                    DataCenter._GC300W.GC300W_INFO.INFO_LeftImpulseMotorINFO_VibrationStrengthValue.Text =
                        ViewModel.Profile.MotorModule.LeftMotorValue.ToString();
                    DataCenter._GC300W.GC300W_INFO.INFO_RightImpulseMotorINFO_VibrationStrengthValue.Text =
                        ViewModel.Profile.MotorModule.RightMotorValue.ToString();
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow?.ErrorLogMessagePrint("Motors-UserControl_ReLoaded", ex);
            }
        }
    }
}    
