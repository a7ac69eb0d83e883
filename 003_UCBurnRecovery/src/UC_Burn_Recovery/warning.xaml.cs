/*
 * A warning popup with two layouts. One asks a Yes/No question and sends the answer through
 * C_Client.SendData; the other offers to launch SystemPropertiesProtection.exe. Which grid shows
 * is chosen from ParameterForWarn each time the control goes from hidden to visible, so callers
 * must set that property before showing it. The constructor localizes and restyles the control
 * from DataCenter state the same way the success popup does. Every button ends by hiding the
 * control and sending the hide mask to "MainUI" through DataCenter.Transfer_ToUI.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Runtime.CompilerServices;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using CS_CommonAPI;
using NamedPipeClientLib;
using Microsoft.Win32;

namespace UC_Burn_Recovery
{
    /// <summary>
    /// Warning.xaml 的互動邏輯
    /// </summary>
    public partial class Warning : UserControl
    {
        private int OS_LCID = 1033;
        private string[] arrLanguages = new string[15] { "1028", "1031", "1033", "1036", "1040", "1041", "1042", "1043", "1028", "1045", "1049", "1055", "2052", "2070", "3082" };
        private string[] aryUIStyle = new string[11] { "nordevex", "dark", "light", "contrast", "mlg", "hunter", "stalker2", "m2lt", "m2dk", "m26dk", "m26lt" };
        /// <summary>
        /// Holds the reply of the latest SendData call from the Yes or No button; each click
        /// overwrites it.
        /// </summary>
        private byte[] ByteBuffer_RunBurnRecovery;

        private byte[] CMD_Show_PopWindow_Mask = new byte[8] { 7, 1, 1, 1, 1, 0, 0, 1 };
        private byte[] CMD_Hide_PopWindow_Mask = new byte[8] { 7, 1, 1, 1, 1, 0, 0, 2 };

        /// <summary>
        /// Registered with a null default, so until a caller sets it, neither grid is switched when
        /// the control appears.
        /// </summary>
        public static readonly DependencyProperty MyParameterProperty =
            DependencyProperty.Register("ParameterForWarn", typeof(string), typeof(Warning), new PropertyMetadata(null));
        public string ParameterForWarn
        {
            get => (string)GetValue(MyParameterProperty);
            set => SetValue(MyParameterProperty, value);
        }

        public Warning()
        {
            InitializeComponent();
            int UIStyle = 0;
            UIStyle = DataCenter.iUIStyle;
            int iRegLCID = C_Registry.GetKeyIntValue(@"Component\SDK", "Run_LCID");

            iRegLCID = (int)DataCenter.PlatformInfo.DisplayLCID;
            if (iRegLCID > -1)
            {
                OS_LCID = iRegLCID;
            }
            else
            {
                OS_LCID = CultureInfo.CurrentUICulture.LCID;
            }

            ChangeToSystemLanguage(OS_LCID);


            // Only styles 1 to 3 are applied here. Any other nonzero number, such as 4, keeps the
            // XAML styles until ChangeToSelectedLayout is called.
            if (UIStyle != 0)
            {
                switch (UIStyle)
                {
                    case 1:
                        ChangeUIStyle("light");
                        break;
                    case 2:
                        ChangeUIStyle("nordevex");
                        break;
                    case 3:
                        ChangeUIStyle("contrast");
                        break;
                }

            }

            btn_warning_ok.Click += Btn_warning_ok_Click;
            btn_warning_no.Click += Btn_warning_no_Click;
            IsVisibleChanged += Warning_IsVisibleChanged;
            btn_warning_ok_windows.Click += Btn_warning_ok_windows_Click;
            btn_warning_no_windows.Click += Btn_warning_no_windows_Click;
        }



        /// <summary>
        /// Declining the tool only closes the popup; nothing is sent through C_Client.
        /// </summary>
        private void Btn_warning_no_windows_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Hidden;
            DataCenter.Transfer_ToUI("MainUI", CMD_Hide_PopWindow_Mask);
        }

        private void Btn_warning_ok_windows_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Both checks look for the tool in the system directory, and when both succeed the
                // second path wins. If neither finds it, filePath stays empty and starting the
                // process throws, but the catch still lets the popup hide below.
                string filePath = "";
                if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.System) + @"\SystemPropertiesProtection.exe"))
                {
                    filePath = Environment.GetFolderPath(Environment.SpecialFolder.System) + @"\SystemPropertiesProtection.exe";
                }
                if (File.Exists(Environment.SystemDirectory + @"\SystemPropertiesProtection.exe"))
                {
                    filePath = Environment.SystemDirectory + @"\SystemPropertiesProtection.exe";
                }

                Process p = new Process();
                p.StartInfo.WorkingDirectory = Path.GetDirectoryName(filePath);
                p.StartInfo.FileName = filePath;
                // The "runas" verb asks the shell to start the tool elevated. If the user declines
                // the prompt, Start throws and the same catch applies.
                p.StartInfo.Verb = "runas";

                p.Start();
                // A zero timeout returns at once, so the handler does not wait for the tool. Close
                // releases only this Process object and leaves the tool running.
                p.WaitForExit(0);
                p.Close();
            }
            catch (Exception error)
            {

            }

            this.Visibility = Visibility.Hidden;
            DataCenter.Transfer_ToUI("MainUI", CMD_Hide_PopWindow_Mask);
        }

        private void Warning_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Reacts only to a hidden-to-visible change. A ParameterForWarn other than the two
            // known values, null included, leaves both grids as they were.
            if ((bool)e.OldValue == false && (bool)e.NewValue == true)
            {
                if (ParameterForWarn == "DefaultWarn")
                {
                    grid_warning.Visibility = Visibility.Visible;
                    grid_warning_windows.Visibility = Visibility.Hidden;

                }
                else if (ParameterForWarn == "WindowWarn")
                {

                    grid_warning.Visibility = Visibility.Hidden;
                    grid_warning_windows.Visibility = Visibility.Visible;

                }

            }
        }

        private void ChangeUIStyle(string strTemp)
        {
            // Any exception, such as a dictionary without a Source, ends the pass silently and
            // leaves later dictionaries unchanged.
            try
            {
                foreach (ResourceDictionary dict in Resources.MergedDictionaries)
                {
                    // find the old source
                    if (dict.Source.IsAbsoluteUri)
                    {
                        for (int i = 0; i < aryUIStyle.Length; i++)
                        {
                            if (dict.Source.AbsoluteUri.Contains(aryUIStyle[i]))
                            {
                                dict.Source = new Uri(dict.Source.AbsoluteUri.Replace(aryUIStyle[i], strTemp));
                                break;
                            }
                        }

                    }
                    else
                    {
                        // Both branches here stop at the first style name found. For example, a
                        // source containing "dark" with strTemp "hunter" gets "hunter", and no
                        // further name is checked.
                        for (int i = 0; i < aryUIStyle.Length; i++)
                        {
                            if (dict.Source.OriginalString.Contains(aryUIStyle[i]))
                            {
                                dict.Source = new Uri(dict.Source.OriginalString.Replace(aryUIStyle[i], strTemp), UriKind.Relative);
                                break;
                            }
                        }
                    }

                }
            }
            catch
            {
            }
        }
        public void ChangeToSelectedLayout(int iUI)
        {
            try
            {
                // Numbers without a case, such as 7, fall back to "dark". Unlike the constructor,
                // 0 applies "dark" explicitly.
                string strTemp = "dark";
                switch (iUI)
                {
                    case 0:
                        strTemp = "dark";
                        break;
                    case 1:
                        strTemp = "light";
                        break;
                    case 2:
                        strTemp = "nordevex";
                        break;
                    case 3:
                        strTemp = "contrast";
                        break;
                    case 4:
                        strTemp = "mlg";
                        break;
                    case 5:
                        strTemp = "hunter";
                        break;
                    case 6:
                        strTemp = "stalker2";
                        break;
                    case 13:
                        strTemp = "m2lt";
                        break;
                    case 14:
                        strTemp = "m2dk";
                        break;
                    case 15:
                        strTemp = "m26lt";
                        break;
                    case 16:
                        strTemp = "m26dk";
                        break;

                }
                ChangeUIStyle(strTemp);
            }
            catch (Exception error)
            {
                Console.WriteLine(error.Message);
            }
        }

        public void ChangeToSystemLanguage(int oS_LCID)
        {
            string strCurLCID = "";
            // Failures are caught per dictionary: the one that threw is pointed at the 1033 file
            // and the loop continues.
            foreach (ResourceDictionary dict in this.Resources.MergedDictionaries)
            {
                try
                {
                    if (dict.Source.IsAbsoluteUri)
                    {
                        if (dict.Source.AbsoluteUri.Contains("Languages"))
                        {
                            // Gathers the digits of the whole source, e.g. "Languages\1042.xaml"
                            // gives "1042", then reduces them to the first known LCID they
                            // contain. With no match, the full digit string is used.
                            strCurLCID = string.Join("", dict.Source.AbsoluteUri.ToCharArray().Where(c => Char.IsDigit(c)).ToArray());
                            foreach (string s in arrLanguages)
                            {
                                if (strCurLCID.Contains(s))
                                {
                                    strCurLCID = s;
                                    break;
                                }
                            }
                            if (dict.Source.AbsoluteUri.Contains(strCurLCID))
                            {
                                // Returns after the first language dictionary is rewritten, so at
                                // most one is changed per call.
                                dict.Source = new Uri(dict.Source.AbsoluteUri.Replace(strCurLCID, oS_LCID.ToString()));
                                return;
                            }

                        }
                    }
                    else
                    {
                        if (dict.Source.OriginalString.Contains("Languages"))
                        {
                            strCurLCID = string.Join("", dict.Source.OriginalString.ToCharArray().Where(c => Char.IsDigit(c)).ToArray());
                            foreach (string s in arrLanguages)
                            {
                                if (strCurLCID.Contains(s))
                                {
                                    strCurLCID = s;
                                    break;
                                }
                            }
                            if (dict.Source.OriginalString.Contains(strCurLCID))
                            {
                                // The new number is written unchecked, e.g. oS_LCID 2057 gives
                                // "Languages\2057.xaml". If loading that throws, the catch below
                                // loads the 1033 file instead.
                                dict.Source = new Uri(dict.Source.OriginalString.Replace(strCurLCID, oS_LCID.ToString()), UriKind.Relative);
                                return;
                            }

                        }

                    }

                }
                catch
                {
                    dict.Source = new Uri(@"Languages\1033.xaml", UriKind.Relative);
                }

            }
        }

        public void UC_WarningChangeToSystemLanguage(int oS_LCID)
        {
        }

        private void Window_LocationChanged(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// The answer is sent as UTF-8 text with four semicolon-separated fields,
        /// "BurnRecoveryRwRegistry;MakeUFD;No;W". The control hides only after SendData returns.
        /// </summary>
        private void Btn_warning_no_Click(object sender, RoutedEventArgs e)
        {
            //Yes,No.W=Warning.
            ByteBuffer_RunBurnRecovery = C_Client.SendData(DataCenter.ComponentID, Encoding.UTF8.GetBytes("BurnRecoveryRwRegistry" + ";" + "MakeUFD" + ";" + "No" + ";" + "W"));
            this.Visibility = Visibility.Hidden;
            DataCenter.Transfer_ToUI("MainUI", CMD_Hide_PopWindow_Mask);
        }

        /// <summary>
        /// Sends the same message as the No button, with "Yes" in the third field, tagged with
        /// DataCenter.ComponentID.
        /// </summary>
        private void Btn_warning_ok_Click(object sender, RoutedEventArgs e)
        {   //Yes,No.W=Warning.
            ByteBuffer_RunBurnRecovery = C_Client.SendData(DataCenter.ComponentID, Encoding.UTF8.GetBytes("BurnRecoveryRwRegistry" + ";" + "MakeUFD" + ";" + "Yes" + ";" + "W"));
            this.Visibility = Visibility.Hidden;
            DataCenter.Transfer_ToUI("MainUI", CMD_Hide_PopWindow_Mask);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }
    }
}
