/*
 * A user control with one numeric text box for an application speed limit. The value passed in is
 * shown divided by 1000. When focus leaves the control, the typed number, or -1 for an empty box,
 * goes to the handler given to the constructor. Typing is limited to single digits, Paste is
 * blocked, and spaces are removed on every text change, so the box only ever holds digits. The
 * mouse and focus flags follow their matching events.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_Application_Speed_Limit_Item.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Application_Speed_Limit_Item : UserControl
    {
        /// <summary>
        /// Raised with the value as the sender and not the control: an Int64 for a parsed number,
        /// or a boxed int -1 for an empty box. Handlers must cast the sender to match.
        /// </summary>
        private event System.EventHandler Send_App_Speed_Limit_Item_Click_Handler;

        protected bool bMouseEnter = false;
        protected bool bGetFocused = false;

        public UC_Application_Speed_Limit_Item(System.EventHandler _Speed_Limit_Handler, long _iValue)
        {
            InitializeComponent();

            // A negative value leaves the box empty. Integer division drops the remainder, so 1999
            // shows "1" and 999 shows "0".
            if (_iValue >= 0)
            {
                this.tb_App_Speed_Limit.Text = (_iValue / 1000).ToString();
            }

            Send_App_Speed_Limit_Item_Click_Handler += _Speed_Limit_Handler;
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

            if (tb_App_Speed_Limit.Text != "")
            {
                // Only digits reach the box, since typing is filtered, paste is blocked and spaces
                // are stripped. A long run of digits can still overflow Int64, and then no value is sent.
                Int64 iValue_K;
                if (Int64.TryParse(tb_App_Speed_Limit.Text, out iValue_K))
                {
                    // The value is sent in the box's units and is not multiplied back by 1000, so
                    // a control built with 5000 shows "5" and sends 5.
                    Send_App_Speed_Limit_Item_Click_Handler(iValue_K, e);
                }
            }
            else if (tb_App_Speed_Limit.Text == "")
            {
                // An empty box is reported as -1, which keeps it apart from a typed 0.
                Send_App_Speed_Limit_Item_Click_Handler(-1, e);
            }
        }

        private void tb_App_Speed_Limit_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (e.Text != "")
            {
                // The short-circuit means Char.Parse only runs on one-character text, so it cannot
                // throw here. Anything outside '0' to '9' is rejected.
                if (e.Text.Length > 1 || Char.Parse(e.Text) < '0' || Char.Parse(e.Text) > '9')
                {
                    e.Handled = true;

                    //Enter 鍵按下時, 讓帶入預設的 keyboard focus 往前移一個
                    if (e.Text == "\r")
                    {
                        ((TextBox)sender).MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                    }
                    else
                    {
                        // Removes any copies of the rejected character that are already in the
                        // box.
                        tb_App_Speed_Limit.Text = tb_App_Speed_Limit.Text.Replace(e.Text, "");
                    }
                }
            }

        }

        /// <summary>
        /// Runs before the command executes, so marking Paste handled stops clipboard text from
        /// getting past the digit filter in PreviewTextInput.
        /// </summary>
        private void textBox_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Disable text pasting in the textbox
            if (e.Command == ApplicationCommands.Paste)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Assigning Text here can re-enter this handler, but the second pass finds no spaces left
        /// and does not change the text again.
        /// </summary>
        private void tb_App_Speed_Limit_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Removes all spaces from the string
            tb_App_Speed_Limit.Text = tb_App_Speed_Limit.Text.Replace(" ", string.Empty);
        }
    }
}
