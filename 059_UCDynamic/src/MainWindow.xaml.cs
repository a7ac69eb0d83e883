/*
 * Code-behind for a contact page user control. The constructor merges a language resource
 * dictionary chosen by the display LCID into the application resources, sets DataCenter.lang, and
 * shows or hides a tile image by UI platform. The click handlers and the Loaded handler each write
 * their action name into a shared DataCenter buffer and send it with message id 9999. The hotline
 * and service-location handlers then hide the first page and add a lazily created, reused page
 * control to the main window's MainPage panel.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using CS_CommonAPI;
using ixleRex;
using C_Log = ixleRex.C_Log;

namespace UC_Dynamic
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : UserControl
    {
        /// <summary>
        /// Language strings for the display LCID, merged into Application.Current.Resources by the
        /// constructor.
        /// </summary>
        private ResourceDictionary MultiLang;
        private ResourceDictionary rStyleDictionary;

        public MainWindow()
        {
            InitializeComponent();

            MultiLang = new ResourceDictionary();
            string windowPath = DataCenter.PlatformInfo.DisplayLCID.ToString();
            try
            {
                // The LCID string picks the file, e.g. 1049 loads MultiLang/1049.xaml from the
                // referenced component assembly.
                MultiLang.Source = new Uri(String.Format("pack://application:,,,/UC_Contact Us;Component/MultiLang/{0}.xaml", windowPath), UriKind.RelativeOrAbsolute);
            }
            catch (Exception ex)
            {
                // If loading the dictionary for that LCID throws, the 1033 dictionary is loaded
                // instead.
                MultiLang.Source = new Uri(String.Format("pack://application:,,,/UC_Contact Us;Component/MultiLang/1033.xaml"), UriKind.RelativeOrAbsolute);
            }
            // Merged at application level, so each constructed instance adds another dictionary;
            // on duplicate keys the later merged dictionary wins.
            Application.Current.Resources.MergedDictionaries.Add(MultiLang);

            // Only 1028 and 2052 get their own codes, tw and cn; every other LCID, 1033 included,
            // maps to global.
            if (windowPath == "1028")
            {
                DataCenter.lang = "tw";
            }
            else if (windowPath == "2052")
            {
                DataCenter.lang = "cn";
            }
            else
            {
                DataCenter.lang = "global";
            }

            // Values 1 and 2 hide the tile image and 3 and 4 show it; any other value keeps the
            // visibility set in XAML.
            if (DataCenter.PlatformInfo.UI_Platform == 1)  //From Cli
            {
                EVATile_Image.Visibility = Visibility.Collapsed;
            }
            else if (DataCenter.PlatformInfo.UI_Platform == 2)  //From Development
            {
                EVATile_Image.Visibility = Visibility.Collapsed;
            }
            else if (DataCenter.PlatformInfo.UI_Platform == 3)  //From EVA
            {
                EVATile_Image.Visibility = Visibility.Visible;
            }
            else if (DataCenter.PlatformInfo.UI_Platform == 4)  //From BROADWELL
            {
                EVATile_Image.Visibility = Visibility.Visible;
            }
        }

        private void WebTicket_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                C_Log.Print("WebTicket Click");

                ///record user action
                byte[] action = System.Text.Encoding.UTF8.GetBytes("Contact Us_WebTicket_Click");
                // Resizing keeps the buffer's first 8 bytes and fits the UTF-8 action name after
                // them, dropping any tail from a longer earlier name; the 26-byte WebTicket name
                // gives a 34-byte buffer.
                Array.Resize(ref DataCenter.CMD_ActionData, (8 + action.Length));
                Array.Copy(action, 0, DataCenter.CMD_ActionData, 8, action.Length);
                // The buffer lives in DataCenter and is rewritten by every handler here, which is
                // why each one resizes it before copying.
                C_Client.SendData(9999, DataCenter.CMD_ActionData);

                // Opens the ticket page through the shell; any failure in logging, sending or
                // launching is swallowed by the empty catch below.
                System.Diagnostics.Process.Start("https://account.example/tickets");

            }
            catch
            {
            }

        }

        private void Hotline_Click(object sender, RoutedEventArgs e)
        {
            C_Log.Print("Hotline Click");
            //record user action
            byte[] action = System.Text.Encoding.UTF8.GetBytes("Contact Us_Hotline_Click");
            // 'Contact Us_Hotline_Click' is 24 bytes, so the buffer becomes 32 bytes.
            Array.Resize(ref DataCenter.CMD_ActionData, (8 + action.Length));
            Array.Copy(action, 0, DataCenter.CMD_ActionData, 8, action.Length);
            C_Client.SendData(9999, DataCenter.CMD_ActionData);
            // Created on the first click and reused on later clicks.
            if (DataCenter._Hotline == null)
            {
                DataCenter._Hotline = new UC_Hotline();
            }

            // Hides the first page and shows the hotline page inside MainPage instead.
            DataCenter._mainWindow.Main_First.Visibility = Visibility.Hidden;
            DataCenter._mainWindow.MainPage.Children.Add(DataCenter._Hotline);
        }

        private void ServiceLocation_Click(object sender, RoutedEventArgs e)
        {
            C_Log.Print("Service Location Click");
            //record user action
            byte[] action = System.Text.Encoding.UTF8.GetBytes("Contact Us_Service_Location_Click");
            Array.Resize(ref DataCenter.CMD_ActionData, (8 + action.Length));
            Array.Copy(action, 0, DataCenter.CMD_ActionData, 8, action.Length);
            C_Client.SendData(9999, DataCenter.CMD_ActionData);
            // The LCID-specific layout changes below run only when the page is first created, not
            // on later clicks.
            if (DataCenter._ServiceLocation == null)
            {
                DataCenter._ServiceLocation = new UC_ServiceLocation();
                // French, Polish and Portuguese widen the labels and combo boxes, clear the combo
                // box margins and shift the state and city labels 60 units right.
                if (DataCenter.PlatformInfo.DisplayLCID.ToString() == "1036" || DataCenter.PlatformInfo.DisplayLCID.ToString() == "1045" || DataCenter.PlatformInfo.DisplayLCID.ToString() == "2070")//France, Poland, Portugal
                {
                    DataCenter._ServiceLocation.tb_product.Width = 220;
                    DataCenter._ServiceLocation._CB_product.Width = 650;
                    DataCenter._ServiceLocation._CB_product.Margin = new Thickness(0, 0, 0, 0);
                    DataCenter._ServiceLocation.tb_state.Width = 195;
                    DataCenter._ServiceLocation.tb_state.Margin = new Thickness(60, 0, 0, 0);
                    DataCenter._ServiceLocation._CB_state.Width = 650;

                    DataCenter._ServiceLocation.tb_country.Width = 220;
                    DataCenter._ServiceLocation._CB_country.Width = 650;
                    DataCenter._ServiceLocation._CB_country.Margin = new Thickness(0, 0, 0, 0);
                    DataCenter._ServiceLocation.tb_city.Width = 195;
                    DataCenter._ServiceLocation.tb_city.Margin = new Thickness(60, 0, 0, 0);
                    DataCenter._ServiceLocation._CB_city.Width = 650;

                    DataCenter._ServiceLocation._NoInternet.Margin = new Thickness(220, 40, 0, 0);
                }
                else if (DataCenter.PlatformInfo.DisplayLCID.ToString() == "1049") //Russia
                {
                    // Same widths as above, with different left margins: 25 for the product and
                    // country combo boxes and 35 for the state and city labels.
                    DataCenter._ServiceLocation.tb_product.Width = 220;
                    DataCenter._ServiceLocation._CB_product.Width = 650;
                    DataCenter._ServiceLocation._CB_product.Margin = new Thickness(25, 0, 0, 0);
                    DataCenter._ServiceLocation.tb_state.Width = 195;
                    DataCenter._ServiceLocation.tb_state.Margin = new Thickness(35, 0, 0, 0);
                    DataCenter._ServiceLocation._CB_state.Width = 650;

                    DataCenter._ServiceLocation.tb_country.Width = 220;
                    DataCenter._ServiceLocation._CB_country.Width = 650;
                    DataCenter._ServiceLocation._CB_country.Margin = new Thickness(25, 0, 0, 0);
                    DataCenter._ServiceLocation.tb_city.Width = 195;
                    DataCenter._ServiceLocation.tb_city.Margin = new Thickness(35, 0, 0, 0);
                    DataCenter._ServiceLocation._CB_city.Width = 650;

                    DataCenter._ServiceLocation._NoInternet.Margin = new Thickness(245, 40, 0, 0);
                }
            }

            // Same page switch as the hotline handler, now with the service-location page.
            DataCenter._mainWindow.Main_First.Visibility = Visibility.Hidden;
            DataCenter._mainWindow.MainPage.Children.Add(DataCenter._ServiceLocation);
        }

        /// <summary>
        /// Records a main page view each time the control raises Loaded, using the same buffer and
        /// message id as the click handlers.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            ///record user action
            byte[] action = System.Text.Encoding.UTF8.GetBytes("Contact Us_MainPage_Click");
            Array.Resize(ref DataCenter.CMD_ActionData, (8 + action.Length));
            Array.Copy(action, 0, DataCenter.CMD_ActionData, 8, action.Length);
            C_Client.SendData(9999, DataCenter.CMD_ActionData);
        }
    }
}
