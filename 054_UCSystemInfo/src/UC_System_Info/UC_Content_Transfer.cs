/*
 * A WPF user control for entering a five-digit code in five one-digit boxes: four code digits and
 * a check digit computed from them. Typing moves focus from box to box, and the Send button
 * appears only once every box is filled and the machine reports a connection. On Send, the check
 * digit is verified and the code is sent on a BackgroundWorker through C_Client. The completion
 * handler reads the reply as a boolean and either hides the control or flags the input as wrong.
 * The InputError property holds the shared error state and restyles every box whenever it is set.
 */
using CS_CommonAPI;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Localization = NB_Support.Localization;

namespace UC_System_Info
{
    public partial class UC_Content_Transfer : UserControl
    {
        /// <summary>
        /// Set to true only when the background send returns a reply that parses as true, and reset
        /// to false on any other outcome.
        /// </summary>
        public bool bool_transuccess = false;
        private bool __InputError;
        /// <summary>
        /// Setting this property always repaints the boxes. True shows SP_CallCenter_2 with thick
        /// red borders, and false shows SP_CallCenter_1 with thin grey borders (ARGB
        /// 255,171,173,179).
        /// </summary>
        private bool InputError
        {
            get
            {
                return this.__InputError;
            }
            set
            {
                this.__InputError = value;
                if (this.__InputError)
                {
                    this.SP_CallCenter_1.Visibility = Visibility.Hidden;
                    this.SP_CallCenter_2.Visibility = Visibility.Visible;
                    this.txt_input_1.BorderBrush = Brushes.Red;
                    this.txt_input_2.BorderBrush = Brushes.Red;
                    this.txt_input_3.BorderBrush = Brushes.Red;
                    this.txt_input_4.BorderBrush = Brushes.Red;
                    this.txt_input_5.BorderBrush = Brushes.Red;
                    this.txt_input_1.BorderThickness = new Thickness(5, 5, 5, 5);
                    this.txt_input_2.BorderThickness = new Thickness(5, 5, 5, 5);
                    this.txt_input_3.BorderThickness = new Thickness(5, 5, 5, 5);
                    this.txt_input_4.BorderThickness = new Thickness(5, 5, 5, 5);
                    this.txt_input_5.BorderThickness = new Thickness(5, 5, 5, 5);
                }
                else
                {
                    this.SP_CallCenter_1.Visibility = Visibility.Visible;
                    this.SP_CallCenter_2.Visibility = Visibility.Hidden;
                    SolidColorBrush scb = new SolidColorBrush();
                    scb.Color = Color.FromArgb(255, 171, 173, 179);
                    this.txt_input_1.BorderBrush = scb;
                    this.txt_input_2.BorderBrush = scb;
                    this.txt_input_3.BorderBrush = scb;
                    this.txt_input_4.BorderBrush = scb;
                    this.txt_input_5.BorderBrush = scb;
                    this.txt_input_1.BorderThickness = new Thickness(1, 1, 1, 1);
                    this.txt_input_2.BorderThickness = new Thickness(1, 1, 1, 1);
                    this.txt_input_3.BorderThickness = new Thickness(1, 1, 1, 1);
                    this.txt_input_4.BorderThickness = new Thickness(1, 1, 1, 1);
                    this.txt_input_5.BorderThickness = new Thickness(1, 1, 1, 1);
                }
            }
        }
        /// <summary>
        /// Win32 wininet call. Its return value alone is used as the online test, and the flags it
        /// writes through conState are discarded.
        /// </summary>
        [DllImport("wininet.dll")]
        private extern static bool InternetGetConnectedState(out int conState, int reder);

        /// <summary>
        /// Holds the four code digits followed by the check digit. For example, code 1234 with
        /// check digit 8 gives "12348", which is what gets sent.
        /// </summary>
        public string str_token = "";

        /// <summary>
        /// Remembers the last accepted digit for each box. The keys must match the TextBox Name
        /// values, because txt_PreviewTextInput indexes this dictionary by sender name.
        /// </summary>
        Dictionary<string, string> LastInputValues = new Dictionary<string, string>
        {
            { "txt_input_1", "" },
            { "txt_input_2", "" },
            { "txt_input_3", "" },
            { "txt_input_4", "" },
            { "txt_input_5", "" }
        };

        /// <summary>
        /// Send stays hidden until txt_PreviewTextInput sees all five boxes filled. With no
        /// connection at startup, the no-internet panel replaces SP_CallCenter_1 at once.
        /// </summary>
        public UC_Content_Transfer()
        {
            this.InitializeComponent();
            this.txt_input_1.Focus();
            this.btn_Send.Visibility = Visibility.Hidden;
            if (!this.IsConnectedToInternet())
            {
                this.SP_CallCenter_1.Visibility = Visibility.Hidden;
                this.SP_CallCenter_NoInternet.Visibility = Visibility.Visible;
            }
            this.ChangeUI();
            this.ChangeLang();
        }

        private void btn_Send_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Joins boxes 1–4 into one number, so "1","2","3","4" gives 1234. An empty or
                // non-numeric box makes Convert throw, and the catch below turns that into
                // InputError.
                int int_Msg = Convert.ToInt32(this.txt_input_1.Text + this.txt_input_2.Text + this.txt_input_3.Text + this.txt_input_4.Text);
                int int_Checkum = 0;
                int_Checkum = this.GetFullNumber(int_Msg);
                // The text is compared as a string, so box 5 must hold exactly the digit
                // GetFullNumber returns.
                if (this.txt_input_5.Text == int_Checkum.ToString())
                {
                    if (this.IsConnectedToInternet())
                    {
                        this.str_token = int_Msg.ToString() + this.txt_input_5.Text;
                        // The control is hidden and MainUI gets the show command before the worker
                        // starts. Bw_Export_RunWorkerCompleted reverses both steps.
                        this.Visibility = Visibility.Hidden;
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_SHOW);
                        BackgroundWorker bw_Export = new BackgroundWorker();
                        bw_Export.DoWork += new DoWorkEventHandler(this.Bw_Export_DoWork);
                        bw_Export.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.Bw_Export_RunWorkerCompleted);
                        // The argument is a command and token joined by '@'. Bw_Export_DoWork
                        // sends it unchanged as UTF-8.
                        bw_Export.RunWorkerAsync("SendInfoToCallCenter@" + this.str_token);
                    }
                    else
                    {
                        this.btn_Send.Visibility = Visibility.Hidden;
                        this.SP_CallCenter_1.Visibility = Visibility.Hidden;
                        this.SP_CallCenter_NoInternet.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    this.InputError = true;
                }
            }
            catch
            {
                this.InputError = true;
            }
        }

        /// <summary>
        /// Runs off the UI thread. An empty reply becomes "false", so the completion handler treats
        /// it as a failure. An empty argument leaves Result null.
        /// </summary>
        private void Bw_Export_DoWork(object sender, DoWorkEventArgs e)
        {
            if (e.Argument.ToString() != "")
            {
                byte[] Reult_From_CommonSocket = C_Client.SendData(DataCenter.ComponentID, Encoding.UTF8.GetBytes(e.Argument.ToString()));
                if (Reult_From_CommonSocket.Length > 0)
                {
                    e.Result = Encoding.UTF8.GetString(Reult_From_CommonSocket);
                }
                else
                {
                    e.Result = "false";
                }
            }
        }

        /// <summary>
        /// Any worker exception (e.Error) or any reply other than a boolean true string takes the
        /// error branch. bool.TryParse accepts "true" in any letter case.
        /// </summary>
        private void Bw_Export_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The control is shown again first so the user sees the result; a successful reply
            // hides it again just below.
            this.Visibility = Visibility.Visible;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_UPDATE_UI_HIDE);
            bool bool_result;
            if (e.Error == null && bool.TryParse(e.Result as string, out bool_result) && bool_result)
            {
                this.InputError = false;
                this.bool_transuccess = true;
                this.Visibility = Visibility.Hidden;
            }
            else
            {
                this.bool_transuccess = false;
                this.InputError = true;
            }
        }

        private void btn_Close_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Hidden;
            // A fixed eight-byte message passed to MainUI when the control is closed.
            byte[] sendData = { 0x07, 0x01, 0x01, 0x01, 0x01, 0x00, 0x00, 0x02 };
            DataCenter.Transfer_ToUI("MainUI", sendData);
        }

        /// <summary>
        /// Puts the caret after the existing digit, so a newly typed digit lands after it rather
        /// than before it.
        /// </summary>
        private void txt_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox txt = (TextBox)sender;
            if (txt.Text.Length > 0)
            {
                txt.CaretIndex = txt.Text.Length;
            }
        }

        /// <summary>
        /// Delete empties the whole box, since each box holds one digit. Handled stops the default
        /// key action. LastInputValues keeps its earlier value.
        /// </summary>
        private void txt_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var textBox = sender as TextBox;
            if (textBox != null && e.Key == Key.Delete)
            {
                textBox.Clear();
                e.Handled = true;
            }
        }

        private void txt_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Returns true when the text has only ASCII letters, digits and the characters + - * /.
        /// Empty text has no disallowed character, so it also returns true.
        /// </summary>
        private bool IsNumandEG(string word)
        {
            Regex reg = new Regex(@"[^A-Za-z0-9+\-*/]");
            return !reg.IsMatch(word);
        }

        /// <summary>
        /// Computes the check digit for a number from 1001 to 9998 and returns -1 otherwise. Worked
        /// example for 1234: thousands 1, hundreds 2, tens 3, units 4. int_Number_1 = (4+2)*3 = 18,
        /// A = 3+1 = 4, B = 22, whose units digit is 2, so C = 10-2 = 8. When B ends in 0, C is 10
        /// and the result is 0.
        /// </summary>
        private int GetFullNumber(int number)
        {
            if (number > 1000 && number < 9999)
            {
                int int_Number_4 = digit(number, 3);
                int int_Number_3 = digit(number, 2);
                int int_Number_2 = digit(number, 1);
                int int_Number_1 = (digit(number, 0) + int_Number_3) * 3;

                int int_Number_A = int_Number_2 + int_Number_4;
                int int_Number_B = int_Number_1 + int_Number_A;
                int int_Number_5 = digit(int_Number_B, 0);
                int int_Number_C = 10 - int_Number_5;

                int int_Number_6 = 0;
                if (int_Number_C < 10)
                {
                    int_Number_6 = int_Number_C;
                }
                return int_Number_6;
            }
            else
            {
                return -1;
            }
        }
        
        /// <summary>
        /// Returns digit n counting from the units place. It divides as a double and truncates the
        /// remainder, so digit(1234, 2) is 12.34 % 10 = 2.34, which becomes 2.
        /// </summary>
        private int digit(int number, int n)
        {
            return (int)((number / Math.Pow(10, n)) % 10);
        }

        private void TextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Opens a web page through the shell's default handler.
            Process.Start("https://www.vendor.example/page/service-location-new");
        }

        /// <summary>
        /// Maps the current UI culture to a resource dictionary name, with "Resource_en-US" as the
        /// default. "zh-TW", "zh-Hant-TW" and "zh-HK" map to zh-TW, and other "zh-xx" names map to
        /// zh-CN. A bare "zh" stays en-US. Listed languages map by prefix alone, so "pt-BR" gives
        /// "Resource_pt".
        /// </summary>
        private string GetCurrentUILanguageResourceName()
        {
            int LCID = CultureInfo.CurrentUICulture.LCID;
            int iSystemDefaultLCID = Define_Dll.GetSystemDefaultLangID();

            string[] parts = CultureInfo.CurrentUICulture.Name.Split(new[] { '-' });

            string strResourceName = "Resource_en-US";
            if (parts == null || parts.Length < 1)
            {
                return strResourceName;
            }

            switch (parts[0])
            {
                case "zh":
                    if (parts.Length > 1)
                    {
                        if (parts[1] == "TW" || parts[1] == "Hant" || parts[1] == "HK" || parts[1] == "MO" || parts[1] == "CHT")
                        {
                            strResourceName = "Resource_zh-TW";
                        }
                        else
                        {
                            strResourceName = "Resource_zh-CN";
                        }
                    }
                    break;
                case "de":
                case "es":
                case "fr":
                case "it":
                case "ja":
                case "ko":
                case "nl":
                case "pl":
                case "pt":
                case "tr":
                case "ru":
                    strResourceName = "Resource_" + parts[0];
                    break;
                default:
                    break;
            }
            return strResourceName;
        }

        /// <summary>
        /// Swaps the locale part of the first merged dictionary whose source contains
        /// "Resource_en-US" for the given name. If loading the new source fails, it tries the
        /// original URI again. Any other failure, such as a dictionary with no Source, is only
        /// written to the console.
        /// </summary>
        private void ChangeToSelectedLanguage(string LanguageResourceName)
        {
            string strResourceName = "Resource_en-US";

            try
            {
                foreach (ResourceDictionary dict in this.Resources.MergedDictionaries)
                {
                    if (dict.Source.AbsoluteUri.Contains(strResourceName))
                    {
                        string strOriSource = dict.Source.AbsoluteUri;
                        try
                        {
                            dict.Source = new Uri(dict.Source.AbsoluteUri.Replace(strResourceName, LanguageResourceName));
                        }
                        catch (Exception exp)
                        {
                            dict.Source = new Uri(strOriSource, UriKind.Relative);
                        }
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Change language failed. " + ex.Message);
            }
        }

        private bool IsConnectedToInternet()
        {
            // The second argument is the API's reserved value and must be 0.
            int Desc = 0;
            return InternetGetConnectedState(out Desc, 0);
        }

        public void ChangeUI()
        {
            Cfunction.ChangeUI_Color_New(this);
        }

        /// <summary>
        /// A positive DisplayLCID from the platform takes priority; otherwise the current Windows
        /// UI language is used.
        /// </summary>
        public void ChangeLang()
        {
            if (DataCenter.PlatformInfo.DisplayLCID > 0)
            {
                Localization.ChangeToSelectedLanguage(this, DataCenter.PlatformInfo.DisplayLCID);
            }
            else
            {
                Localization.ChangeToCurrentUILanguage(this);
            }
        }

        private void Grid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// Handles each typed character before WPF inserts it. A single digit replaces the box's
        /// contents and moves focus on. Any other input restores the box's last accepted digit.
        /// Handled is set in both cases so WPF does not also insert the character.
        /// </summary>
        private void txt_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            TextBox focusedTextBox = (TextBox)sender;
            var textBoxName = focusedTextBox.Name;
            if (Regex.IsMatch(e.Text, "^[0-9]$"))
            {
                try
                {
                    if (this.InputError == true)
                    {
                        this.InputError = false;
                    }
                    // This check runs before the new digit is written, so the box being typed into
                    // may still count as empty here.
                    if (this.txt_input_1.Text == "" || this.txt_input_2.Text == "" || this.txt_input_3.Text == "" || this.txt_input_4.Text == "" || this.txt_input_5.Text == "")
                    {
                        this.btn_Send.Visibility = Visibility.Hidden;
                    }
                    if (IsNumandEG(focusedTextBox.Text))
                    {
                        // Assigning Text rather than appending keeps each box at exactly one
                        // digit, even when it already held one.
                        focusedTextBox.Text = e.Text;
                        LastInputValues[textBoxName] = e.Text;
                        switch (focusedTextBox.Name)
                        {
                            case "txt_input_1":
                                this.txt_input_2.Focus();
                                break;
                            case "txt_input_2":
                                this.txt_input_3.Focus();
                                break;
                            case "txt_input_3":
                                this.txt_input_4.Focus();
                                break;
                            case "txt_input_4":
                                this.txt_input_5.Focus();
                                break;
                            // After the last box, focus returns to the first empty box. Only when
                            // none is empty is the connection checked, and then Send or the
                            // no-internet panel is shown.
                            case "txt_input_5":
                                if (this.txt_input_1.Text == "")
                                {
                                    this.txt_input_1.Focus();
                                }
                                else if (this.txt_input_2.Text == "")
                                {
                                    this.txt_input_2.Focus();
                                }
                                else if (this.txt_input_3.Text == "")
                                {
                                    this.txt_input_3.Focus();
                                }
                                else if(this.txt_input_4.Text == "")
                                {
                                    this.txt_input_4.Focus();
                                }
                                else if (this.txt_input_5.Text == "")
                                {
                                    this.txt_input_5.Focus();
                                }
                                else if (this.IsConnectedToInternet())
                                {
                                    this.btn_Send.Visibility = Visibility.Visible;
                                    this.SP_CallCenter_1.Visibility = Visibility.Visible;
                                    this.SP_CallCenter_NoInternet.Visibility = Visibility.Hidden;
                                }
                                else
                                {
                                    this.btn_Send.Visibility = Visibility.Hidden;
                                    this.SP_CallCenter_1.Visibility = Visibility.Hidden;
                                    this.SP_CallCenter_NoInternet.Visibility = Visibility.Visible;
                                }
                                break;
                        }
                        // Both branches above already wrote Text themselves, so handling the event
                        // stops WPF from inserting the digit a second time.
                        e.Handled = true;
                    }
                }
                catch
                {
                }
            }
            else
            {
                // A non-digit, such as a letter or a pasted multi-character string, puts back the
                // last digit accepted for this box.
                focusedTextBox.Text = LastInputValues[textBoxName];
                e.Handled = true;
            }
        }
    }
}
