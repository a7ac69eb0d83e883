/*
 * A schedule row control. Its start-time box accepts only digits and colons while typing, adds a
 * colon after two digits, and is rewritten as a zero-padded HH:MM value when focus leaves it. The
 * delete button passes the row to the removeItem callback set by its owner, and the focus handlers
 * put the caret at the end of text and password boxes.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace NorraNor
{
    public partial class FENRAVIKRouter_Schedule_Child : UserControl
    {
        /// <summary>
        /// The owning container sets this callback, and the delete click passes this row to it so
        /// the owner can remove the row.
        /// </summary>
        public SetObj removeItem = null;

        public FENRAVIKRouter_Schedule_Child()
        {
            InitializeComponent();
        }

        private void bt_PELRAVELRouter_PELRAVELRouter_Schedule_delete_Click(object sender, RoutedEventArgs e)
        {
            removeItem(this);
        }
        private void PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // A colon is always let through, but any other input that contains a non-digit is
            // marked handled, which keeps it out of the box.
            if (e.Text != ":")
            {
                Regex regex = new Regex("[^0-9]+");
                e.Handled = regex.IsMatch(e.Text);
            }
        }

        public delegate void SetObj(FENRAVIKRouter_Schedule_Child obj);

        private void tbx_PELRAVELRouter_Schedule_StartTime_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Marks the event handled when the whole text is a time such as 7:05 or 23:59, while
            // an hour above 23, as in 24:00, does not match.
            e.Handled = System.Text.RegularExpressions.Regex.IsMatch(tbx_PELRAVELRouter_Schedule_StartTime.Text, "^((20|21|22|23|[0-1]?\\d):[0-5]?\\d)$");
        }

        private void tbx_PELRAVELRouter_Schedule_StartTime_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            try
            {
                TextBox tb = sender as TextBox;
                if (e.Text != ":")
                {
                    Regex regex = new Regex("[^0-9]+");
                    e.Handled = regex.IsMatch(e.Text);
                    // When a digit is typed into text longer than two characters that has no
                    // colon, the digit is written at the caret and a colon is inserted at index 2,
                    // so typing 4 after 123 gives 12:34.
                    if (!e.Handled && tb.Text.Length > 2 && tb.Text.IndexOf(":") == -1)
                    {
                        e.Handled = false;
                        tb.Text = tb.Text.Insert(tb.CaretIndex, e.Text);
                        tb.Text = tb.Text.Insert(2, ":");
                    }
                }
            }
            catch (Exception exception_)
            {
                e.Handled = false;
                Log.LibLogWriter(exception_.Message + " " + exception_.StackTrace, true);
            }
        }

        private void tbx_PELRAVELRouter_Schedule_StartTime_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                TextBox tb = sender as TextBox;
                if (!String.IsNullOrEmpty(tb.Text) || !String.IsNullOrWhiteSpace(tb.Text) )
                {
                    if (tb.Text.IndexOf(":") == -1)
                    {
                        // Without a colon the whole text is read as hours: anything above 23
                        // becomes 23:59, a single digit such as 7 becomes 07:00, and 15 becomes
                        // 15:00.
                        if(Convert.ToInt32(tb.Text) > 23 )
                            tb.Text = "23:59";
                        else if (Convert.ToInt32(tb.Text) < 10 && tb.Text.Length == 1)
                            tb.Text = "0" + tb.Text + ":00";
                        else
                            tb.Text += ":00";
                    }
                    else
                    {
                        // Each side is clamped and zero-padded, so 7:5 gives 07:05 and 30:75 gives
                        // 23:59; a missing or non-numeric part throws and is logged below, leaving
                        // the text as it was.
                        string[] s = tb.Text.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);

                        if (Convert.ToInt32(s[0]) > 23)
                            s[0] = "23";
                        else if (Convert.ToInt32(s[0]) < 10)
                            s[0] = "0"+ Convert.ToInt32(s[0]).ToString();

                        if (Convert.ToInt32(s[1]) > 59)
                            s[1] = "59";
                        else if (Convert.ToInt32(s[1]) < 10)
                            s[1] = "0" + Convert.ToInt32(s[1]).ToString();

                        tb.Text = s[0] + ":" + s[1];
                    }
                }
            }
            catch (Exception exception_)
            {
                Log.LibLogWriter(exception_.Message + " " + exception_.StackTrace, true);
            }
        }

        private void tbx_PELRAVELRouter_GotFocus(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                try
                {
                    (sender as TextBox).Select((sender as TextBox).Text.Length, 0);
                }
                catch { }
            }
        }

        private void pbx_PELRAVELRouter_GotFocus(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                try
                {
                    PasswordBox pbx = (sender as PasswordBox);
                    SetPbxSelect(pbx, pbx.Password.Length, 0);
                }
                catch { }
            }
        }

        // 패스워드 박스 캐럿 위치
        private void SetPbxSelect(System.Windows.Controls.PasswordBox _pbx, int _startpos, int _length)
        {
            // PasswordBox has no public Select, so the non-public instance method is looked up and
            // called by reflection to set the caret position and selection length.
            _pbx.GetType().GetMethod("Select",
            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).
            Invoke(_pbx, new object[] { _startpos, _length });
        }
    }
}
