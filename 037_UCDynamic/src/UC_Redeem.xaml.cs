/*
 * Shows one redeemable member match event, with its display name as the title and one image per
 * icon address in a stack.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using BriteRix;
using System;
using System.Data.SQLite;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_Redeem.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Redeem : UserControl
    {
        public UC_Redeem(BriteRix.PelravelMemberCenterApi.pelravel_member_matchevent_data RedeemMatch)
        {
            InitializeComponent();
            text_title.Text = RedeemMatch.display_name;
            // Each icon gets its own Image with a 20-unit right margin; an address that is not a
            // valid absolute URI gives a null source, so that image shows nothing.
            foreach (string icon in RedeemMatch.icons_url)
            {
                Image pIconImage = new Image();
                pIconImage.Source = LoadImageFromUrl(icon);
                pIconImage.Margin = new Thickness(0, 0, 20, 0);
                Stack_icons.Children.Add(pIconImage);
            }
            _data = RedeemMatch;
        }

        /// <summary>
        /// Match data passed to the constructor, kept on the control.
        /// </summary>
        private BriteRix.PelravelMemberCenterApi.pelravel_member_matchevent_data _data;

        /// <summary>
        /// BeginInit and EndInit bracket the property set, so loading starts only once UriSource is
        /// in place; a relative or malformed address makes the Uri constructor throw, and null is
        /// returned.
        /// </summary>
        private BitmapImage LoadImageFromUrl(string url)
        {
            try
            {
                // Buat objek BitmapImage
                BitmapImage bitmap = new BitmapImage();
                bitmap.BeginInit();
                bitmap.UriSource = new Uri(url, UriKind.Absolute);
                bitmap.EndInit();
                return bitmap;
            }
            catch
            {
                return null;
            }
        }

        private void Redeem_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
