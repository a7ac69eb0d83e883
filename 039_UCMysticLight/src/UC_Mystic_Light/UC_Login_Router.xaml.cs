/*
 * Runs a login panel that keeps the typed password in a private field while the password box shows
 * asterisks, unless the show-password check box is ticked. When loaded it sends an SSDP request to
 * the module listed as "My Device". Sign-in encrypts the user name and password into LED registry
 * values and writes a Login command. A background task then polls GRAXE66_Login, and the
 * dispatcher either closes the panel or shows the error text. A Border drawn as a caret is moved
 * whenever a text box using these handlers gains focus or changes selection.
 */
using Microsoft.Win32;
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;


namespace UC_Mystic_Light
{
    /// <summary>
    /// UC_Login_Router.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Login_Router : UserControl
    {
        /// <summary>
        /// Source of the mask: the box shows the first N characters of this run of asterisks, N
        /// being the box's current text length.
        /// </summary>
        string StrHideSymbol = "****************************************************************";
        /// <summary>
        /// Holds only the characters added by the latest edit, read from the box before the mask
        /// overwrites them.
        /// </summary>
        string StrPassword_TextBox = "";
        /// <summary>
        /// The real password, kept in step with the box by replaying each edit's offset and removed
        /// and added lengths onto it.
        /// </summary>
        string StrPassword = "";
        TextChange TextChangeBuffer;

        /// <summary>
        /// bpw_Plaintxt selects plaintext display. ChangeHidden is set while this code rewrites the
        /// box, so the TextChanged event raised by that rewrite returns at once.
        /// </summary>
        bool bpw_Plaintxt, ChangeHidden;
        public UC_Login_Router()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            callSSDP();
        }

        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            MainData.main_window.Grid_Login_Style1.Visibility = Visibility.Collapsed;
            MainData.login_Router = null;
        }

        /// <summary>
        /// Applies the first change in the box to StrPassword, then redraws the box. Typing "a"
        /// then "b" into an empty masked box works like this: Offset 0, Added 1 gives "a" and a box
        /// of "*". The box then reads "*b", and Offset 1, Added 1 splices this into "ab", shown as
        /// "**" with the caret at 2.
        /// </summary>
        private void TextChanged_Password(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (ChangeHidden) return;
                ChangeHidden = true;
                if (e != null)
                {
                    TextChangeBuffer = e.Changes.FirstOrDefault();
                    // Must be read before the box text is replaced below, because that replacement
                    // discards the typed characters.
                    StrPassword_TextBox = TextBox_Password.Text.Substring(TextChangeBuffer.Offset, TextChangeBuffer.AddedLength);
                    // Removal runs before insertion, so when typing replaces a selection, Offset
                    // is also the insertion point in the shortened password. Backspace on "**" for
                    // "ab" gives Offset 1, Removed 1, so the password becomes "a" + "" = "a".
                    if (TextChangeBuffer.RemovedLength > 0)
                    {
                        if (string.IsNullOrEmpty(TextBox_Password.Text)) StrPassword = "";
                        else
                        {
                            StrPassword = StrPassword.Substring(0, TextChangeBuffer.Offset) + StrPassword.Substring(TextChangeBuffer.Offset + TextChangeBuffer.RemovedLength);
                        }
                        if (bpw_Plaintxt)
                        {
                            TextBox_Password.Text = StrPassword;
                        }
                        else
                        {
                            TextBox_Password.Text = StrHideSymbol.Substring(0, TextBox_Password.Text.Length);
                        }
                        TextBox_Password.CaretIndex = TextChangeBuffer.Offset;
                    }
                    if (TextChangeBuffer.AddedLength > 0)
                    {
                        if (string.IsNullOrEmpty(StrPassword)) StrPassword = StrPassword_TextBox;
                        else
                        {
                            StrPassword = StrPassword.Substring(0, TextChangeBuffer.Offset) + StrPassword_TextBox + StrPassword.Substring(TextChangeBuffer.Offset);
                        }
                        if (bpw_Plaintxt)
                        {
                            TextBox_Password.Text = StrPassword;
                        }
                        else
                        {
                            TextBox_Password.Text = StrHideSymbol.Substring(0, TextBox_Password.Text.Length);
                        }
                        TextBox_Password.CaretIndex = TextChangeBuffer.Offset + TextChangeBuffer.AddedLength;
                    }
                }
                else
                {
                    // A null e comes from the check box handler, and the box is only redrawn from
                    // StrPassword as plaintext or as a mask of the current length.
                    if (bpw_Plaintxt)
                    {
                        TextBox_Password.Text = StrPassword;
                    }
                    else
                    {
                        TextBox_Password.Text = StrHideSymbol.Substring(0, TextBox_Password.Text.Length);
                    }
                }
                ChangeHidden = false;
            }
            catch (Exception ex)
            {
                ChangeHidden = false;
            }
        }

        /// <summary>
        /// Sets the display mode, then calls the text handler with a null event to redraw the box
        /// without changing the password.
        /// </summary>
        private void CheckBox_Password_Show_Checked_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (CheckBox_Password_Show.IsChecked.Value)
                {
                    bpw_Plaintxt = true;
                    TextChanged_Password(TextBox_Password, null);
                }
                else
                {
                    bpw_Plaintxt = false;
                    TextChanged_Password(TextBox_Password, null);
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void Button_Signin_Click(object sender, RoutedEventArgs e)
        {
            // Requires a user name and a non-empty password of printable ASCII; anything else only
            // shows the error text.
            if (!string.IsNullOrEmpty(TextBox_UserName.Text) && !string.IsNullOrEmpty(StrPassword) && IsASCII(StrPassword))
            {
                TextBlock_UserName_Password_Error.Visibility = Visibility.Collapsed;

                // The same key, the hexadecimal text of a fixed integer, encrypts both values.
                string strEncy_Key = (232345599).ToString("X");

                StringBuilder bsCombo = new StringBuilder();
                bsCombo.Clear();
                bsCombo.Append(TextBox_UserName.Text);
                string strEncryptText_UserName = CS_CommonAPI.C_Encrypt.EncryptBase64(bsCombo.ToString(), strEncy_Key);
                MainData.SetRegKey("LED", "GRAXE66_UserName", strEncryptText_UserName, RegistryValueKind.String);
                TextBox_UserName.Text = "";

                bsCombo.Clear();
                bsCombo.Append(StrPassword);
                string strEncryptText_Password = CS_CommonAPI.C_Encrypt.EncryptBase64(bsCombo.ToString(), strEncy_Key);
                MainData.SetRegKey("LED", "GRAXE66_Password", strEncryptText_Password, RegistryValueKind.String);
                TextBox_Password.Text = "";
                StrPassword = "";

                MainData.SetRegKey("LED", "GRAXE66_CMD", "Login", RegistryValueKind.String);
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                MainData.main_window.story.Begin();
                Task.Factory.StartNew(() =>
                {
                    string _status = string.Empty;
                    // Up to ten reads 500 ms apart, about five seconds; the loop stops early only
                    // on an exact "True".
                    for (int i = 0; i < 10; i++)
                    {
                        if (!string.IsNullOrEmpty(_status = MainData.GetRegKey("LED", "GRAXE66_Login")) && !string.IsNullOrWhiteSpace(_status) && _status.Equals("True")) break;
                        Thread.Sleep(500);
                    }
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // A success closes the panel, and any other value shows the error text.
                        // The mask and the loading animation are removed in both cases.
                        if (_status.Equals("True", StringComparison.InvariantCultureIgnoreCase))
                        {
                            MainData.main_window.Grid_Login_Style1.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            TextBlock_UserName_Password_Error.Visibility = Visibility.Visible;
                        }
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                        MainData.main_window.Canvas_Loading.Visibility = Visibility.Collapsed;
                        MainData.main_window.story.Stop();
                    }));
                });
            }
            else
            {
                TextBlock_UserName_Password_Error.Visibility = Visibility.Visible;
            }
        }

        public bool IsASCII(string _Str)
        {
            // Empty and whitespace-only strings fail. The pattern accepts only space (0x20)
            // through tilde (0x7E), so "ab c" passes and an accented letter fails.
            if (!string.IsNullOrEmpty(_Str) && !string.IsNullOrWhiteSpace(_Str))
            {
                if (Regex.IsMatch(_Str, "^[\x20-\x7E]+$"))
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        private void callSSDP()
        {
            Task.Factory.StartNew(() =>
            {
                // Runs off the UI thread and sends CMD_CallSSDP to the first "My Device" module
                // with a positive ID; does nothing if none matches.
                int index = DataCenter.PlatformInfo.ModuleInfo.FindIndex(x => x.Component.Equals("My Device") && x.ID > 0);
                if (index > -1)
                {
                    CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.PlatformInfo.ModuleInfo[index].ID, DataCenter.CMD_CallSSDP);
                }
            });
        }

        private void GotFocus_UserName_Password(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
            Border_Caret.Visibility = Visibility.Visible;
            MoveCustomCaret(sender as TextBox);
        }

        private void LostFocus_UserName_Password(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            Border_Caret.Visibility = Visibility.Collapsed;
        }

        private void SelectionChanged_UserName_Password(object sender, RoutedEventArgs e)
        {
            MoveCustomCaret(sender as TextBox);
        }




        Rect Rect_Caret;
        Point Point_Caret;
        bool GetTextBoxFocus;
        /// <summary>
        /// Places Border_Caret at the box's caret: the character rectangle is offset by the box's
        /// position in its parent Grid, shortened by 8 and moved down 4. A 24-high rectangle at
        /// (10, 2) in a box at (100, 50) gives height 16 and margin (110, 56).
        /// </summary>
        public void MoveCustomCaret(TextBox TextBoxBuffer)
        {
            if (TextBoxBuffer == null || Border_Caret == null) return;

            try
            {
                Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
                // An infinite position means no rectangle is available for that index, so the
                // caret border is left unchanged.
                if (!double.IsInfinity(Rect_Caret.X) && !double.IsInfinity(Rect_Caret.Y))
                {
                    if (GetTextBoxFocus && Border_Caret.Visibility != Visibility.Visible)
                    {
                        Border_Caret.Visibility = Visibility.Visible;
                    }
                    Point_Caret = TextBoxBuffer.TranslatePoint(new Point(), (Grid)TextBoxBuffer.Parent);
                    Border_Caret.Height = Rect_Caret.Height - 8;
                    Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
                }
            }
            catch (Exception ex)
            {

            }
        }
    }
}
