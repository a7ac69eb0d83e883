/*
 * Displays one chosen time zone as a card: city word, full label, UTC offset and, for the first
 * card only, a date line with a transparent background. The parent panel owns i_Index and
 * reassigns it after deletions. Left and right clicks pass that index to DataCenter._AIHMI to open
 * the zone picker or the delete prompt.
 */
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using static UC_Gaming_Gear.DataCenter;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_HMI_TimeZoneItem.xaml 的互動邏輯
    /// </summary>
    public partial class UC_HMI_TimeZoneItem : System.Windows.Controls.UserControl
    {
        #region - External Variables Declaration -

        /// <summary>
        /// Position in the parent panel, set by the panel when the card is created and reset after
        /// each deletion.
        /// </summary>
        public int i_Index { get; set; }
        private bool is_MouseLeftUp = false;
        private bool is_MouseRightUp = false;
        public UC_HMI_TimeZoneItem()
        {
            this.InitializeComponent();
        }
        #endregion

        #region- Setting -

        public void DisplaySetting(bool isFirst, string str_CountryName, string Fullname)
        {
            try
            {
                tb_Country.Text = str_CountryName;
                tb_FullName.Text = Fullname;
                // Extracts the UTC offset hours. Example: "(UTC+08:00) Taipei" yields "UTC+08"; a
                // label with no signed offset yields an empty string.
                tb_zone.Text = Regex.Match(Fullname, @"UTC[+-]\d{1,2}").Value;
                // Only the first card gets a transparent background and fixed date text; the
                // others use the theme brush and show no date.
                if (!isFirst)
                {
                    _bor.Background = TryFindResource("MEG_HMI_MainFunction_RadioButton_Background_default") as SolidColorBrush;
                    tb_Date.Text = string.Empty;
                }
                else
                {
                    _bor.Background = new SolidColorBrush(Colors.Transparent);
                    tb_Date.Text = "2024 February 29";
                }
            }
            catch
            {
            }
        }
        #endregion

        #region- Mouse Event -

        private void _bor_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Passes the card's current index so the picker edits this card.
            DataCenter._AIHMI.OpenSelectTimeZoneView(i_Index);
        }

        private void _bor_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            DataCenter._AIHMI.OpenTimeZoneDelete(i_Index);
        }

        #endregion

    }
}
