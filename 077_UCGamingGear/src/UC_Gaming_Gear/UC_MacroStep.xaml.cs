/*
 * A WPF user control that shows one step of a keyboard macro as a row in a list. Selecting the row
 * swaps its read-only delay and hold-time text for editable boxes. Key chooses which of two macro
 * lists the row belongs to, and _NO holds its 1-based position, which maps to index-1 in both the
 * view model's step collection and the matching ListView's Items. Edits are written back to that
 * step when a box loses focus. Deleting removes the step from both collections and renumbers the
 * rows that follow. ImagePath_Nor and ImagePath_Sel must hold absolute URIs before Selected is
 * assigned, because the setter builds a Uri from them.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_MacroStep.xaml 的互動邏輯
    /// </summary>
    public partial class UC_MacroStep : UserControl
    {
        /// <summary>
        /// Only "M1" and "M2" are handled; with any other value, delete and edits leave the model
        /// untouched.
        /// </summary>
        public string Key = "";
        public string ImagePath_Nor = "";
        public string ImagePath_Sel = "";
        public bool Selected
        {
            get => _Selected;
            set
            {
                // Selecting copies the displayed values into the text boxes so editing starts from
                // the current numbers.
                _Selected = value;
                if (value)
                {
                    _Image.Source = new BitmapImage(new Uri(ImagePath_Sel));
                    _Image_L.Source = new BitmapImage(new Uri(ImagePath_Sel));
                    HoldonTime_Textbox.Text = HoldonTime_Textblock.Text;
                    Delay_Textbox.Text = Delay_Textblock.Text;
                    KeyString_Textblock.Foreground = new SolidColorBrush(Colors.White);
                    _NO.Foreground = new SolidColorBrush(Colors.White);

                    HoldonTime_Textbox_Border.Visibility = Visibility.Visible;
                    HoldonTime_Button.Visibility = Visibility.Collapsed;

                    Delay_Textbox_Border.Visibility = Visibility.Visible;
                    Delay_Button.Visibility = Visibility.Collapsed;
                }
                else
                {
                    _Image.Source = new BitmapImage(new Uri(ImagePath_Nor));
                    _Image_L.Source = new BitmapImage(new Uri(ImagePath_Nor));
                    // On deselect, only non-blank box text is copied back, so clearing a box and
                    // leaving keeps the previous displayed value.
                    if (!string.IsNullOrWhiteSpace(HoldonTime_Textbox.Text) && !string.IsNullOrEmpty(HoldonTime_Textbox.Text))
                    {
                        HoldonTime_Textblock.Text = HoldonTime_Textbox.Text;
                    }

                    if (!string.IsNullOrWhiteSpace(Delay_Textbox.Text) && !string.IsNullOrEmpty(Delay_Textbox.Text))
                    {
                        Delay_Textblock.Text = Delay_Textbox.Text;
                    }


                    // The unselected foreground comes from a resource lookup, so deselected rows
                    // follow the list's theme brush rather than a fixed colour.
                    KeyString_Textblock.Foreground = (SolidColorBrush)this.TryFindResource("Gaming_MacroList_Foreground");
                    _NO.Foreground = (SolidColorBrush)this.TryFindResource("Gaming_MacroList_Foreground");

                    HoldonTime_Textbox_Border.Visibility = Visibility.Collapsed;
                    HoldonTime_Button.Visibility = Visibility.Visible;

                    Delay_Textbox_Border.Visibility = Visibility.Collapsed;
                    Delay_Button.Visibility = Visibility.Visible;
                }
            }
        }

        private bool _Selected;


        public UC_MacroStep()
        {
            InitializeComponent();
        }

        private void _Delete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The position is 1-based, so _NO "3" removes element 2 from the view model and
                // the ListView, which must stay in the same order.
                int index = Convert.ToInt32(_NO.Text);
                switch (Key)
                {
                    case "M1":
                        DataCenter._GC300W.GC300W_Macros.ViewModel.macroKeySteps.Remove(DataCenter._GC300W.GC300W_Macros.ViewModel.macroKeySteps[index - 1]);
                        DataCenter._GC300W.GC300W_Macros.M1_Macro_ListView.Items.RemoveAt(index - 1);

                        // Rows after the removed one shift down by one, so they are renumbered
                        // from the removed position; with five rows, deleting row 3 relabels the
                        // old rows 4 and 5 as "3" and "4".
                        for (int i = index - 1; i < DataCenter._GC300W.GC300W_Macros.M1_Macro_ListView.Items.Count; i++)
                        {
                            ((UC_MacroStep)DataCenter._GC300W.GC300W_Macros.M1_Macro_ListView.Items[i])._NO.Text = (i + 1).ToString();
                        }
                        break;
                    case "M2":
                        DataCenter._GC300W.GC300W_Macros.ViewModel.macroKeySteps_M2.Remove(DataCenter._GC300W.GC300W_Macros.ViewModel.macroKeySteps_M2[index - 1]);
                        DataCenter._GC300W.GC300W_Macros.M2_Macro_ListView.Items.RemoveAt(index - 1);

                        for (int i = index - 1; i < DataCenter._GC300W.GC300W_Macros.M2_Macro_ListView.Items.Count; i++)
                        {
                            ((UC_MacroStep)DataCenter._GC300W.GC300W_Macros.M2_Macro_ListView.Items[i])._NO.Text = (i + 1).ToString();
                        }
                        break;
                }
            }
            catch (Exception exc)
            {
                // A non-numeric _NO or an out-of-range index ends up here and is logged rather
                // than rethrown.
                DataCenter._MainWindow.ErrorLogMessagePrint("_Delete_Click" + exc);
            }
        }

        private void Delay_Textblock_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }

        private void Delay_Textbox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }

        private void Delay_Textbox_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        private void Textbox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Any input chunk containing a non-digit is rejected, so only 0–9 can be typed into
            // the boxes using this handler.
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[^0-9]+");
            if (regex.IsMatch(e.Text))
            {
                e.Handled = true;
            }
        }

        private void Delay_Textbox_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                int index = Convert.ToInt32(_NO.Text);
                // An empty or too-large number makes Convert throw; the empty catch then skips the
                // update, leaving the model and the displayed text unchanged.
                int value = Convert.ToInt32(Delay_Textbox.Text);
                // Negative values are clamped to zero in both the model value and the box, so a
                // value of -20 is stored as 0.
                if (value < 0)
                {
                    value = 0;
                    Delay_Textbox.Text = "0";
                }
                Delay_Textblock.Text = Delay_Textbox.Text;
                // The delay is written to the step at index-1 of the collection that Key selects.
                switch (Key)
                {
                    case "M1":
                        DataCenter._GC300W.GC300W_Macros.ViewModel.macroKeySteps[index - 1].DelayInMs = value;
                        break;
                    case "M2":
                        DataCenter._GC300W.GC300W_Macros.ViewModel.macroKeySteps_M2[index - 1].DelayInMs = value;
                        break;
                }
            }
            catch { }
        }

        private void Repeat_Textbox_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        private void Repeat_Textbox_LostFocus(object sender, RoutedEventArgs e)
        {

        }

        private void HoldonTime_Textbox_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        /// <summary>
        /// The commit follows the same parse, clamp and index-1 pattern as the delay box, but
        /// writes HoldDurationInMs.
        /// </summary>
        private void HoldonTime_Textbox_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                int index = Convert.ToInt32(_NO.Text);
                int value = Convert.ToInt32(HoldonTime_Textbox.Text);

                if (value < 0)
                {
                    value = 0;
                    HoldonTime_Textbox.Text = "0";
                }

                HoldonTime_Textblock.Text = HoldonTime_Textbox.Text;

                switch (Key)
                {
                    case "M1":
                        DataCenter._GC300W.GC300W_Macros.ViewModel.macroKeySteps[index - 1].HoldDurationInMs = value;
                        break;
                    case "M2":
                        DataCenter._GC300W.GC300W_Macros.ViewModel.macroKeySteps_M2[index - 1].HoldDurationInMs = value;
                        break;
                }

            }
            catch { }
        }

        private void UserControl_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // The wheel event is left unhandled so it keeps routing and the parent list can still
            // scroll.
            e.Handled = false;
        }
    }
}
