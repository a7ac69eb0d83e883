/*
 * Collects a router user name and password, limits typed input to letters and digits, and stores
 * the values in registry entries under LED. The OK button and Enter in the password box run the
 * same sequence: check the fields, encrypt and store both values, write the Login command, then
 * show the main window's loading animation while a background task polls GRAXE66_Login. When
 * polling ends, the UI thread stops the animation and closes the login grid only if the last
 * status read was True.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Management;
using System.Security.AccessControl;
using System.Security.Principal;
using System.ComponentModel.Design;
using System.Windows.Interop;
using System.Drawing.Drawing2D;
using System.Web.Script.Serialization;
using System.Text.RegularExpressions;
using System.Net.NetworkInformation;
using System.Diagnostics.Eventing.Reader;
using System.Numerics;
using System.Drawing.Printing;
using Microsoft.Win32;

using UC_Mystic_Light;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_Login_Style1.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Login_Style1 : UserControl
    {
        public UC_Login_Style1()
        {
            InitializeComponent();
        }
        void Btn_OK_Click(object sender, RoutedEventArgs e)
        {
            MainData.main_window.grid_Message_Style1.Visibility = Visibility.Hidden;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void UserName_Password_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // The empty check and the Length > 1 test come first so char.Parse only ever sees one
            // character, since it throws on any other length. Char.IsLower and Char.IsUpper accept
            // any Unicode letter, so 'é' passes while '-' or a space is blocked.
            if (e.Text != "")
                if ((e.Text.Length > 1) ||
                (!Char.IsDigit(char.Parse(e.Text)) &&
                !Char.IsLower(char.Parse(e.Text)) &&
                !Char.IsUpper(char.Parse(e.Text))))
                {
                    // Handled stops the character from being inserted. A multi-character
                    // composition such as "ab" is rejected as a whole.
                    e.Handled = true;
                    TextBox tbx = sender as TextBox;
                    // Enter arrives as "\r" and moves focus back instead of being typed.
                    if (e.Text == "\r")
                    {
                        tbx.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                        return;
                    }

                    // Any copies of the rejected text already in the box are stripped as well. For
                    // example, with "a-b" present, typing '-' leaves "ab".
                    tbx.Text = tbx.Text.Replace(e.Text, "");
                }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // If any check fails, nothing is written, but the wait below still runs and reads
            // whatever login status is already stored. Only the password must pass IsASCII.
            if (!String.IsNullOrEmpty(tbRouter_UserName.Text) && !String.IsNullOrEmpty(tbRouter_Password.Text) && IsASCII(tbRouter_Password.Text))
            {
                string username = "";
                string password = "";
                string secret_key = "ENCRYPTION_KEY_PLACEHOLDER";
                StringBuilder sb = new StringBuilder();

                sb.Clear();
                sb.Append(tbRouter_UserName.Text);
                // Each value is encrypted with the same key and stored as a string through
                // MainData.SetRegKey.
                username = CS_CommonAPI.C_Encrypt.EncryptBase64(sb.ToString(), secret_key);
                MainData.SetRegKey("LED", "GRAXE66_UserName", username, RegistryValueKind.String);
                // Each box is cleared once its value is stored, so both fields are empty even if
                // the login then times out.
                tbRouter_UserName.Text = "";
                sb.Clear();

                sb.Append(tbRouter_Password.Text);
                password = CS_CommonAPI.C_Encrypt.EncryptBase64(sb.ToString(), secret_key);
                MainData.SetRegKey("LED", "GRAXE66_Password", password, RegistryValueKind.String);
                tbRouter_Password.Text = "";

                // The Login command is written only after both credential values are stored.
                MainData.SetRegKey("LED", "GRAXE66_CMD", "Login", RegistryValueKind.String);

            }

            // _status is shared by both lambdas: the background loop writes it, and the dispatcher
            // callback reads it after the loop ends.
            string _status = String.Empty;
            MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
            MainData.main_window.story.Begin();

            // Polling runs off the UI thread so Thread.Sleep does not freeze the loading
            // animation.
            Task.Factory.StartNew(() =>
            {

                // At most 10 reads, 500 ms apart, which is about 5 s in total. If True appears on
                // the 4th read, the loop exits after three sleeps, about 1.5 s.
                for (int i = 0; i < 10; i++)
                {
                    _status = MainData.GetRegKey("LED", "GRAXE66_Login");
                    if (_status.Equals("True"))
                        break;
                    System.Threading.Thread.Sleep(500);
                }

                // UI elements may only be touched on the dispatcher thread, so the result is
                // queued there with BeginInvoke.
                Application.Current.Dispatcher.BeginInvoke((Action)delegate ()
                {
                    MainData.main_window.story.Stop();
                    MainData.main_window.Canvas_Loading.Visibility = Visibility.Hidden;
                    // On timeout the login grid stays open so the user can try again.
                    if (_status.Equals("True"))
                        MainData.main_window.grid_Login_Style1.Visibility = Visibility.Hidden;
                });
            });
        }

        /// <summary>
        /// Closes the login grid without writing anything to the registry.
        /// </summary>
        private void Button_Back_Click(object sender, RoutedEventArgs e)
        {
            MainData.main_window.grid_Login_Style1.Visibility = Visibility.Hidden;
        }

        public bool IsASCII(string _Str)
        {
            // Accepts only printable ASCII from space to tilde. "pass word" passes, while "   "
            // and "pässwort" fail.
            if (!String.IsNullOrEmpty(_Str) && !String.IsNullOrWhiteSpace(_Str) && Regex.IsMatch(_Str, @"^[\x20-\x7E]+$"))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Other keys are ignored. Enter repeats the Button_Click sequence step for step.
        /// </summary>
        private void TbRouter_Password_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                if (!String.IsNullOrEmpty(tbRouter_UserName.Text) && !String.IsNullOrEmpty(tbRouter_Password.Text) && IsASCII(tbRouter_Password.Text))
                {
                    string username = "";
                    string password = "";
                    string secret_key = "ENCRYPTION_KEY_PLACEHOLDER";
                    StringBuilder sb = new StringBuilder();

                    sb.Clear();
                    sb.Append(tbRouter_UserName.Text);
                    username = CS_CommonAPI.C_Encrypt.EncryptBase64(sb.ToString(), secret_key);
                    MainData.SetRegKey("LED", "GRAXE66_UserName", username, RegistryValueKind.String);
                    tbRouter_UserName.Text = "";
                    sb.Clear();

                    sb.Append(tbRouter_Password.Text);
                    password = CS_CommonAPI.C_Encrypt.EncryptBase64(sb.ToString(), secret_key);
                    MainData.SetRegKey("LED", "GRAXE66_Password", password, RegistryValueKind.String);
                    tbRouter_Password.Text = "";

                    MainData.SetRegKey("LED", "GRAXE66_CMD", "Login", RegistryValueKind.String);

                }

                string _status = String.Empty;
                MainData.main_window.Canvas_Loading.Visibility = Visibility.Visible;
                MainData.main_window.story.Begin();

                Task.Factory.StartNew(() =>
                {

                    for (int i = 0; i < 10; i++)
                    {
                        _status = MainData.GetRegKey("LED", "GRAXE66_Login");
                        if (_status.Equals("True"))
                            break;
                        System.Threading.Thread.Sleep(500);
                    }

                    Application.Current.Dispatcher.BeginInvoke((Action)delegate ()
                    {
                        MainData.main_window.story.Stop();
                        MainData.main_window.Canvas_Loading.Visibility = Visibility.Hidden;
                        if (_status.Equals("True"))
                            MainData.main_window.grid_Login_Style1.Visibility = Visibility.Hidden;
                    });
                });
            }
        }
    }
}
