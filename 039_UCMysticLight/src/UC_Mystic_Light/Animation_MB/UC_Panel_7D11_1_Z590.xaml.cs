/*
 * Sets the panel's background picture once, in the constructor, choosing between two embedded
 * images by a substring test on the passed text.
 */
namespace UC_Mystic_Light.Animation_MB
{
    using System;
    using System.Windows.Controls;
    public partial class UC_Panel_7D11_1_Z590 : UserControl
    {
        public UC_Panel_7D11_1_Z590(string mkt)
        {
            InitializeComponent();
            // Uppercasing first makes the match case-insensitive, so "z590 plus" picks the first
            // image and anything else the second; a null argument throws here.
            if (mkt.ToUpper().IndexOf("PLUS") > -1)
                bg.Source = new System.Windows.Media.Imaging.BitmapImage(
                        new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-Z590_PLUS.png")
                   );
            else
            {
                bg.Source = new System.Windows.Media.Imaging.BitmapImage(
                        new Uri(@"pack://application:,,,/UC_Mystic Light;Component/Images/MiddleZone/Style_Button_MB/pelravel-Z590-S01.png")
                   );
            }
        }
    }
}
