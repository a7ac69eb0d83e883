/*
 * Lets the user enter a description and request a new restore point. The constructor picks a
 * locale from a registry value or the current UI culture, then swaps the language and style
 * resource dictionaries by rewriting their source URIs. TextChanged disables the create button for
 * an empty box and enables it otherwise. Create sends a reset command and then a create command
 * carrying the description through C_Client to DataCenter.ComponentID, and shows the shared
 * progress view. Close only hides the control.
 */
using CS_CommonAPI;
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace UC_System_Restore
{
    public partial class CreateSystemRestore : UserControl
    {
        /// <summary>
        /// Locale ID applied to the language dictionaries; 1033 until the constructor replaces it.
        /// </summary>
        private int OS_LCID = 1033;
        private readonly LogWriter LogToFile = LogWriter.GlobalInstance;
        /// <summary>
        /// Locale IDs recognised in a language dictionary URI; the first entry found in the URI's
        /// digits wins, so order matters.
        /// </summary>
        private string[] arrLanguages = new string[]
        {
            "1028",
            "1031",
            "1033",
            "1036",
            "1040",
            "1041",
            "1042",
            "1043",
            "1028",
            "1045",
            "1049",
            "1055",
            "2052",
            "2070",
            "3082"
        };
        /// <summary>
        /// Style names that can appear in a dictionary URI; ChangeUIStyle swaps the first one it
        /// finds for the requested name.
        /// </summary>
        private string[] aryUIStyle = new string[]
        {
            "nordevex",
            "dark",
            "light",
            "contrast"
        };
        private byte[] ByteBuffer_SystemRestore;
        private double double_Percent;

        public CreateSystemRestore()
        {
            this.InitializeComponent();
            // Read once here; a later change to the static alone does not restyle this control.
            int isUIStyle = DataCenter.isUIStyle;
            int intValue = C_Registry.GetKeyIntValue("Component\\SDK", "Run_LCID");
            // Any registry value above -1 wins; otherwise the current UI culture's LCID is used,
            // for example 1031 for German (Germany).
            if (intValue > -1)
            {
                this.OS_LCID = intValue;
            }
            else
            {
                this.OS_LCID = CultureInfo.CurrentUICulture.LCID;
            }
            this.ChangeToSystemLanguage(this.OS_LCID);
            // Style 0 needs no switch here; values 1, 2 and 3 map to light, nordevex and contrast, and
            // any other value leaves the styles as loaded.
            if (isUIStyle != 0)
            {
                switch (isUIStyle)
                {
                    case 1:
                        this.ChangeUIStyle("light");
                        break;
                    case 2:
                        this.ChangeUIStyle("nordevex");
                        break;
                    case 3:
                        this.ChangeUIStyle("contrast");
                        break;
                }
            }
            this.btn_csr_create.Click += this.Btn_csr_create_Click;
            this.btn_csr_close.Click += this.Btn_csr_close_Click;
            this.btn_txt_csr_clear.Click += this.Btn_txt_csr_clear_Click;
            this.txt_csr.TextChanged += this.Txt_csr_TextChanged;
        }

        /// <summary>
        /// Rewrites each merged dictionary whose source contains a known style name, replacing that
        /// name with strStyle. Absolute sources stay absolute and relative ones stay relative, and
        /// assigning Source reloads the dictionary. Replace changes every occurrence of the name in
        /// the URI, not just the file name. An exception ends the loop silently, leaving earlier
        /// dictionaries already switched.
        /// </summary>
        private void ChangeUIStyle(string strStyle)
        {
            try
            {
                foreach (ResourceDictionary resourceDictionary in this.Resources.MergedDictionaries)
                {
                    if (resourceDictionary.Source.IsAbsoluteUri)
                    {
                        int num = 0;
                        while (num < this.aryUIStyle.Length)
                        {
                            if (resourceDictionary.Source.AbsoluteUri.Contains(this.aryUIStyle[num]))
                            {
                                resourceDictionary.Source = new Uri(resourceDictionary.Source.AbsoluteUri.Replace(this.aryUIStyle[num], strStyle));
                                // Only the first style name matched is replaced in each
                                // dictionary.
                                break;
                            }
                            num++;
                        }
                    }
                    else
                    {
                        // Example: a relative source Styles/dark.xaml with strStyle light becomes
                        // Styles/light.xaml.
                        int num2 = 0;
                        while (num2 < this.aryUIStyle.Length)
                        {
                            if (resourceDictionary.Source.OriginalString.Contains(this.aryUIStyle[num2]))
                            {
                                resourceDictionary.Source = new Uri(resourceDictionary.Source.OriginalString.Replace(this.aryUIStyle[num2], strStyle), UriKind.Relative);
                                break;
                            }
                            num2++;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only an exactly empty string disables create; whitespace-only text enables it, and the
        /// click handler rejects that case instead.
        /// </summary>
        private void Txt_csr_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.txt_csr.Text == string.Empty)
            {
                this.btn_csr_create.IsEnabled = false;
                return;
            }
            if (!this.btn_csr_create.IsEnabled)
            {
                this.btn_csr_create.IsEnabled = true;
            }
        }

        /// <summary>
        /// Maps 0 to dark, 1 to light, 2 to nordevex and 3 to contrast. Any other value passes an empty
        /// name, which replaces the matched style name with nothing.
        /// </summary>
        public void ChangeToSelectedLayout(int iUI)
        {
            try
            {
                string strStyle = "";
                switch (iUI)
                {
                    case 0:
                        strStyle = "dark";
                        break;
                    case 1:
                        strStyle = "light";
                        break;
                    case 2:
                        strStyle = "nordevex";
                        break;
                    case 3:
                        strStyle = "contrast";
                        break;
                }
                this.ChangeUIStyle(strStyle);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// For each dictionary whose source contains Languages, collects every digit in the URI,
        /// narrows them to the first known locale ID they contain, and replaces that ID in the URI
        /// with oS_LCID. Example: relative Languages\1031.xaml with 1041 gives digits 1031, which
        /// matches 1031, so the source becomes Languages\1041.xaml. Digits elsewhere in the path
        /// join the same run.
        /// </summary>
        public void ChangeToSystemLanguage(int oS_LCID)
        {
            string strLCD = "";
            foreach (ResourceDictionary rd in this.Resources.MergedDictionaries)
            {
                try
                {
                    if (rd.Source.IsAbsoluteUri)
                    {
                        if (rd.Source.AbsoluteUri.Contains("Languages"))
                        {
                            strLCD = string.Join("", from c in rd.Source.AbsoluteUri.ToCharArray()
                                                     where char.IsDigit(c)
                                                     select c);
                            string[] array = this.arrLanguages;
                            int num = 0;
                            while (num < array.Length)
                            {
                                string value = array[num];
                                if (strLCD.Contains(value))
                                {
                                    strLCD = value;
                                    break;
                                }
                                num++;
                            }
                            // When no known ID matched, a digit run that is not four long resets
                            // this dictionary to the 1033 file and returns, leaving any later
                            // dictionaries untouched; an unknown four-digit run is still replaced.
                            if (strLCD.Length != 4)
                            {
                                rd.Source = new Uri("Languages\\1033.xaml", UriKind.Relative);
                                return;
                            }
                            // Replace swaps every occurrence of the old ID in the URI.
                            if (rd.Source.AbsoluteUri.Contains(strLCD))
                            {
                                rd.Source = new Uri(rd.Source.AbsoluteUri.Replace(strLCD, oS_LCID.ToString()));
                            }
                        }
                    }
                    else if (rd.Source.OriginalString.Contains("Languages"))
                    {
                        // Same steps as the absolute branch, but the new URI is kept relative.
                        strLCD = string.Join("", from c in rd.Source.OriginalString.ToCharArray()
                                                 where char.IsDigit(c)
                                                 select c);
                        string[] array = this.arrLanguages;
                        int num = 0;
                        while (num < array.Length)
                        {
                            string value = array[num];
                            if (strLCD.Contains(value))
                            {
                                strLCD = value;
                                break;
                            }
                            num++;
                        }
                        if (strLCD.Length != 4)
                        {
                            rd.Source = new Uri("Languages\\1033.xaml", UriKind.Relative);
                            return;
                        }
                        if (rd.Source.OriginalString.Contains(strLCD))
                        {
                            rd.Source = new Uri(rd.Source.OriginalString.Replace(strLCD, oS_LCID.ToString()), UriKind.Relative);
                        }
                    }
                }
                catch
                {
                    // A failure in one dictionary resets only that one to the 1033 file, and the
                    // loop moves on.
                    rd.Source = new Uri("Languages\\1033.xaml", UriKind.Relative);
                }
            }
        }

        /// <summary>
        /// When the box had text, clearing it raises TextChanged, which disables the create button.
        /// </summary>
        public void Btn_txt_csr_clear_Click(object sender, RoutedEventArgs e)
        {
            this.txt_csr.Text = string.Empty;
        }

        private void Btn_csr_close_Click(object sender, RoutedEventArgs e)
        {
            // Hidden keeps the control's layout space, and the typed text stays for the next
            // showing.
            this.Visibility = Visibility.Hidden;
        }

        private void Btn_csr_create_Click(object sender, RoutedEventArgs e)
        {
            // Null, empty or whitespace-only text shows a prompt and sends nothing.
            if (string.IsNullOrEmpty(this.txt_csr.Text) || string.IsNullOrWhiteSpace(this.txt_csr.Text))
            {
                try
                {
                    // FindResource throws when the key is missing from the loaded dictionaries, so
                    // the English literal below is the fallback.
                    MessageBox.Show((string)base.FindResource("ucSystemRestore_rs_description_enter"));
                    return;
                }
                catch
                {
                    MessageBox.Show("Please enter the valid description!");
                    return;
                }
            }
            string text = "";
            // Buttons are disabled before sending; in this file only TextChanged turns create back
            // on.
            this.btn_csr_close.IsEnabled = false;
            this.btn_txt_csr_clear.IsEnabled = false;
            this.btn_csr_create.IsEnabled = false;
            text = this.txt_csr.Text;
            // The command uses semicolons between fields, so any semicolon in the description is
            // replaced with a fixed token that contains none, keeping the field count at four.
            if (text.Contains(";"))
            {
                text = text.Replace(";", "JR661212");
            }
            this.ByteBuffer_SystemRestore = null;
            // The reset command goes first and its reply is dropped; the create command's reply is
            // kept in ByteBuffer_SystemRestore, which is cleared just before.
            C_Client.SendData(DataCenter.ComponentID, Encoding.UTF8.GetBytes("SystemRestoreResult;reset; ; "));
            // Example: the description a;b is sent as SystemRestore;create;0;a, followed by the
            // token and b.
            this.ByteBuffer_SystemRestore = C_Client.SendData(DataCenter.ComponentID, Encoding.UTF8.GetBytes("SystemRestore;create;0;" + text));
            // The progress view is told the operation is a create before it is made visible.
            DataCenter._systemRestore.uc_Creating.strCreateOrRestoretTitle = "create";
            DataCenter._systemRestore.uc_Creating.Visibility = Visibility.Visible;
        }
    }
}
