/*
 * Sets the panel's background at construction to one of two embedded images, selected by a
 * case-insensitive substring test on the passed text.
 */
namespace UC_Mystic_Light.Animation_MB
{
    using System;
    using System.Windows.Controls;
    public partial class UC_Panel_7D18_1_Z590M : UserControl
    {
        public UC_Panel_7D18_1_Z590M(string mkt)
        {
            InitializeComponent();
            // Any occurrence of "PRO" counts, even inside a longer word such as "PROTON", because
            // IndexOf finds substrings; all other text gets the second image.
            if (mkt.ToUpper().IndexOf("PRO") > -1)
                bg.Source = new System.Windows.Media.Imaging.BitmapImage(
                        new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-z590m_pro.png")
                   );
            else
            {
                bg.Source = new System.Windows.Media.Imaging.BitmapImage(
                        new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-z590m_bomber.png")
                   );
            }
        }
    }
}
