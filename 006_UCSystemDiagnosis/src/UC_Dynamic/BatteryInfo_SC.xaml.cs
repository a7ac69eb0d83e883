/*
 * Shows a modal prompt describing one battery charging mode, returning true from DialogResult when
 * the user confirms and false when the user cancels or closes it. The mode passed to the
 * constructor decides which image, label and text block are visible and whether a confirm button
 * appears. Before that, the constructor swaps the window's English resource dictionary for one
 * matching the current UI culture, so the texts used for the automation name are already
 * localised. Window_Loaded then sizes every part in proportion to the window's Width and Height.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Automation;
using System.Globalization;
using CS_CommonAPI;

namespace UC_Dynamic
{
    /// <summary>
    /// BatteryInfo_SC.xaml 的交互逻辑
    /// </summary>
    public partial class BatteryInfo_SC : Window
    {
        public BatteryInfo_SC()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The localised dictionary is loaded before the switch, so the automation name copied from
        /// a text block is the translated text. A mode outside the four cases leaves all
        /// visibilities exactly as the XAML declares them and sets no automation name.
        /// </summary>
        public BatteryInfo_SC(UC_NB_Battery_SC_Light.BatteryModeNumber batteryMode)
        {
            InitializeComponent();
            ChangeToSelectedLanguage(GetCurrentUILanguageResourceName());

            switch (batteryMode)
            {
                case UC_NB_Battery_SC_Light.BatteryModeNumber.Mobility:
                    {
                        // Mobility only informs: every image, label and info text is hidden along
                        // with the Yes button, leaving Cancel as the only way out.
                        imageBattery60.Visibility = Visibility.Hidden;
                        imageBattery80.Visibility = Visibility.Hidden;
                        imageBatteryAI.Visibility = Visibility.Hidden;
                        lblBatteryMax60.Visibility = Visibility.Hidden;
                        lblBatteryMax80.Visibility = Visibility.Hidden;
                        lblBatteryMaxAI.Visibility = Visibility.Hidden;
                        txtInfo60.Visibility = Visibility.Hidden;
                        txtInfo80.Visibility = Visibility.Hidden;
                        txtInfoAI.Visibility = Visibility.Hidden;
                        btnYes.Visibility = Visibility.Hidden;
                        btnCancel.Visibility = Visibility.Visible;
                        txtYes.Visibility = Visibility.Hidden;
                        txtCancel.Visibility = Visibility.Visible;
                    }
                    break;
                case UC_NB_Battery_SC_Light.BatteryModeNumber.Balanced:
                    {
                        imageBattery60.Visibility = Visibility.Hidden;
                        imageBattery80.Visibility = Visibility.Visible;
                        imageBatteryAI.Visibility = Visibility.Hidden;
                        lblBatteryMax60.Visibility = Visibility.Hidden;
                        lblBatteryMax80.Visibility = Visibility.Visible;
                        lblBatteryMaxAI.Visibility = Visibility.Hidden;
                        txtInfo60.Visibility = Visibility.Hidden;
                        txtInfo80.Visibility = Visibility.Visible;
                        txtInfoAI.Visibility = Visibility.Hidden;
                        btnYes.Visibility = Visibility.Visible;
                        btnCancel.Visibility = Visibility.Visible;
                        txtYes.Visibility = Visibility.Visible;
                        txtCancel.Visibility = Visibility.Visible;

                        // The window's accessible name becomes the visible description, so a
                        // screen reader announces the same text the user sees.
                        mainWindow.SetValue(AutomationProperties.NameProperty, txtInfo80.Text);
                    }
                    break;
                case UC_NB_Battery_SC_Light.BatteryModeNumber.Battery:
                    {
                        imageBattery60.Visibility = Visibility.Visible;
                        imageBattery80.Visibility = Visibility.Hidden;
                        imageBatteryAI.Visibility = Visibility.Hidden;
                        lblBatteryMax60.Visibility = Visibility.Visible;
                        lblBatteryMax80.Visibility = Visibility.Hidden;
                        lblBatteryMaxAI.Visibility = Visibility.Hidden;
                        txtInfo60.Visibility = Visibility.Visible;
                        txtInfo80.Visibility = Visibility.Hidden;
                        txtInfoAI.Visibility = Visibility.Hidden;
                        btnYes.Visibility = Visibility.Visible;
                        btnCancel.Visibility = Visibility.Visible;
                        txtYes.Visibility = Visibility.Visible;
                        txtCancel.Visibility = Visibility.Visible;

                        mainWindow.SetValue(AutomationProperties.NameProperty, txtInfo60.Text);
                    }
                    break;
                case UC_NB_Battery_SC_Light.BatteryModeNumber.AI:
                    {
                        imageBattery60.Visibility = Visibility.Hidden;
                        imageBattery80.Visibility = Visibility.Hidden;
                        imageBatteryAI.Visibility = Visibility.Visible;
                        lblBatteryMax60.Visibility = Visibility.Hidden;
                        lblBatteryMax80.Visibility = Visibility.Hidden;
                        lblBatteryMaxAI.Visibility = Visibility.Visible;
                        txtInfo60.Visibility = Visibility.Hidden;
                        txtInfo80.Visibility = Visibility.Hidden;
                        txtInfoAI.Visibility = Visibility.Visible;
                        btnYes.Visibility = Visibility.Visible;
                        btnCancel.Visibility = Visibility.Visible;
                        txtYes.Visibility = Visibility.Visible;
                        txtCancel.Visibility = Visibility.Visible;

                        mainWindow.SetValue(AutomationProperties.NameProperty, txtInfoAI.Text);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Maps the current UI culture name to a resource dictionary name by its first
        /// hyphen-separated part, falling back to "Resource_en-US". For example, "zh-Hant-TW" gives
        /// "Resource_zh-TW" because the second part is "Hant", and "fr-FR" gives "Resource_fr". A
        /// culture with an empty name splits into one empty part and falls to the default.
        /// </summary>
        private string GetCurrentUILanguageResourceName()
        {
            int iLang = CultureInfo.CurrentUICulture.LCID;
            Define_Dll.GetSystemDefaultLangID();
            string[] splits = CultureInfo.CurrentUICulture.Name.Split('-');
            string source = "Resource_en-US";
            if (splits != null && splits.Length >= 1)
            {
                switch (splits[0])
                {
                    case "zh":
                        {
                            // A bare "zh" with no region or script part is not matched by either
                            // branch and stays on the English default.
                            if (splits.Length > 1)
                            {
                                if (splits[1] == "TW" || splits[1] == "Hant" || splits[1] == "HK" || splits[1] == "MO" || splits[1] == "CHT")
                                {
                                    source = "Resource_zh-TW";
                                }
                                else
                                {
                                    source = "Resource_zh-CN";
                                }
                            }
                        }
                        break;
                    case "en":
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
                        {
                            // These languages are keyed by the language code alone, so the region
                            // part is ignored and "pt-BR" and "pt-PT" both give "Resource_pt".
                            source = "Resource_" + splits[0];
                        }
                        break;
                    default:
                        break;
                }
            }
            return source;
        }

        /// <summary>
        /// Edits only the first merged dictionary whose source URI contains "Resource_en-US": that
        /// substring is replaced by the given name, and setting Source makes WPF load the new
        /// dictionary. Passing "Resource_en-US" itself leaves the URI unchanged.
        /// </summary>
        private void ChangeToSelectedLanguage(string LanguageResourceName)
        {
            //  local language file
            string defLanguage = "Resource_en-US";
            try
            {
                // A merged dictionary without a Source throws here; the outer catch then ends the
                // whole search and only writes a message to the console.
                foreach (ResourceDictionary dictionary in Resources.MergedDictionaries)
                {
                    if (dictionary.Source.AbsoluteUri.Contains(defLanguage) == true)
                    {
                        string deafultPath = dictionary.Source.AbsoluteUri;
                        try
                        {
                            dictionary.Source = new Uri(dictionary.Source.AbsoluteUri.Replace(defLanguage, LanguageResourceName));
                            // The break stops after the first matching dictionary, so any later
                            // dictionary containing the same name keeps its English source.
                            break;
                        }
                        catch (Exception)
                        {
                            dictionary.Source = new Uri(deafultPath, UriKind.Relative);
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Change language failed. " + ex.Message);
            }
        }

        /// <summary>
        /// These three handlers expect the window to be opened with ShowDialog, because WPF throws
        /// when DialogResult is set on a window not shown modally. The close button and Cancel both
        /// report false, so the caller cannot tell them apart.
        /// </summary>
        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void BtnYes_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// All sizes derive from the Width and Height properties, not ActualWidth and ActualHeight,
        /// so they must be set before the window loads. For a 1000 by 600 window the message grid
        /// is 400 by 180, the battery images 40 by 43.2, the labels use font size 16.2, the close
        /// button is 54 by 54, the info texts use 12.6, and the Cancel and Yes buttons are 111.2 by
        /// 41.4.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            gridMessage.Width = this.Width * 0.4;
            gridMessage.Height = this.Height * 0.3;
            imageBattery60.Width = gridMessage.Width * 0.1;
            imageBattery60.Height = gridMessage.Height * 0.24;
            imageBattery80.Width = imageBattery60.Width;
            imageBattery80.Height = imageBattery60.Height;
            imageBatteryAI.Width = imageBattery60.Width;
            imageBatteryAI.Height = imageBattery60.Height;

            lblBatteryMax60.FontSize = gridMessage.Height * 0.09;
            lblBatteryMax80.FontSize = lblBatteryMax60.FontSize;
            lblBatteryMaxAI.FontSize = lblBatteryMax60.FontSize;
            btnClose.Height = gridMessage.Height * 0.3;
            btnClose.Width = btnClose.Height;
            txtInfo60.FontSize = gridMessage.Height * 0.07;
            txtInfo80.FontSize = txtInfo60.FontSize;
            txtInfoAI.FontSize = txtInfo60.FontSize;
            // Column index 1 must exist in both gridCancel and gridYes; it is given the same pixel
            // width as the button so the button fits its column.
            gridCancel.ColumnDefinitions[1].Width = new System.Windows.GridLength(gridMessage.Width * 0.278, GridUnitType.Pixel);
            btnCancel.Width = gridMessage.Width * 0.278;
            btnCancel.Height = gridMessage.Height * 0.23;
            txtCancel.FontSize = gridMessage.Height * 0.0567;
            // Yes copies every size from Cancel, so the two buttons always match.
            gridYes.ColumnDefinitions[1].Width = gridCancel.ColumnDefinitions[1].Width;
            btnYes.Width = btnCancel.Width;
            btnYes.Height = btnCancel.Height;
            txtYes.FontSize = txtCancel.FontSize;
        }
    }
}
