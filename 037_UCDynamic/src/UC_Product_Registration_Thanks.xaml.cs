/*
 * Shows the thank-you popup after a product is registered, keeping the serial number and product
 * type it was created with. The constructor picks the benefits text by type, or closes the
 * registration window instead for some types. The questionnaire button opens a survey page for the
 * serial. It then either moves on to the next unregistered product in DataCenter._notRegister or
 * closes the window and rebuilds the device page. The warranty button only opens a web page.
 */
using CS_CommonAPI;
using BriteRix;
using ixleRex;
using C_Log = ixleRex.C_Log;
using System.Data.SQLite;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Newtonsoft.Json.Linq;
using System.Management;
using System.Security.Policy;
using Microsoft.Win32;
using static System.Net.Mime.MediaTypeNames;

namespace UC_Dynamic
{
    // 小視窗
    public partial class UC_Product_Registration_Thanks : UserControl
    {
        /// <summary>
        /// Serial number used to build the survey link in Questionnaire_Click.
        /// </summary>
        string g_sn = "";
        private DataCenter.REGISTER_PRODUCT_TYPE g_type;
        public UC_Product_Registration_Thanks(string sn, DataCenter.REGISTER_PRODUCT_TYPE type)
        {
            InitializeComponent();
            g_sn = sn;
            g_type = type;
            C_Log.Print($"Thanks, type: {type}");

            // MB uses the second benefits text only on Platform_3, so its wording follows the
            // platform as well as the product type.
            switch (type)
            {
                case DataCenter.REGISTER_PRODUCT_TYPE.MB:
                    if (DataCenter.PlatformInfo.PlatformType == Enum_Platform.Platform_3)
                    {
                        Enjoy_Benefits2.Text = (string)FindResource("T_Enjoy_Benefits2_2");
                    }
                    else
                    {
                        Enjoy_Benefits2.Text = (string)FindResource("T_Enjoy_Benefits2_1");
                    }
                    break;
                // VGA, ROUTER and OTHER set no text and close DataCenter._W_RegisterPopContent
                // instead; the other listed types and any unlisted value pick one of the two
                // benefits strings.
                case DataCenter.REGISTER_PRODUCT_TYPE.VGA:
                    DataCenter._W_RegisterPopContent.Close_Window();
                    break;
                case DataCenter.REGISTER_PRODUCT_TYPE.NB:
                    Enjoy_Benefits2.Text = (string)FindResource("T_Enjoy_Benefits2_2");
                    break;
                case DataCenter.REGISTER_PRODUCT_TYPE.MONITOR:
                    Enjoy_Benefits2.Text = (string)FindResource("T_Enjoy_Benefits2_2");
                    break;
                case DataCenter.REGISTER_PRODUCT_TYPE.AIO:
                    Enjoy_Benefits2.Text = (string)FindResource("T_Enjoy_Benefits2_2");
                    break;
                case DataCenter.REGISTER_PRODUCT_TYPE.DESKTOP:
                    Enjoy_Benefits2.Text = (string)FindResource("T_Enjoy_Benefits2_2");
                    break;
                case DataCenter.REGISTER_PRODUCT_TYPE.GEAR:
                    Enjoy_Benefits2.Text = (string)FindResource("T_Enjoy_Benefits2_1");
                    break;
                case DataCenter.REGISTER_PRODUCT_TYPE.VORTEX:
                    Enjoy_Benefits2.Text = (string)FindResource("T_Enjoy_Benefits2_1");
                    break;
                case DataCenter.REGISTER_PRODUCT_TYPE.WORKSTATION:
                    Enjoy_Benefits2.Text = (string)FindResource("T_Enjoy_Benefits2_1");
                    break;
                case DataCenter.REGISTER_PRODUCT_TYPE.ROUTER:
                    DataCenter._W_RegisterPopContent.Close_Window();
                    break;
                case DataCenter.REGISTER_PRODUCT_TYPE.OTHER:
                    DataCenter._W_RegisterPopContent.Close_Window();
                    break;
                default:
                    Enjoy_Benefits2.Text = (string)FindResource("T_Enjoy_Benefits2_1");
                    break;
            }
        }

        //---------------------------------------- 基本操作 ----------------------------------------
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void Product_Registration_Thanks_Close_Click(object sender, RoutedEventArgs e)
        {
            C_Log.Print("Product Registration Thanks Close click");
            // This only closes the register window; the device page is left as it is.
            DataCenter._W_RegisterPopContent.Close_Window();
        }

        // Questionnaire
        private void Questionnaire_Click(object sender, RoutedEventArgs e)
        {
            C_Log.Print("Questionnaire click");
            string url = $"https://register.vendor.example/page/goto_survey/{g_sn}";

            // Asks the member API for a quick-login link to the survey; an empty result falls back
            // to opening the plain survey address.
            string RUsearch_user_token = DataCenter._api.getUserTokenQuickLogin(url, "MyDevice_Quest2");

            // Failures to launch a browser are swallowed, so the flow below still moves on.
            try
            {
                if (string.IsNullOrEmpty(RUsearch_user_token))
                {
                    Process.Start(url);
                }
                else
                {
                    Process.Start(RUsearch_user_token); 
                }
            }
            catch
            {
            }

            // If unregistered products remain, the first one is shown in a new registration view;
            // this method removes no entries, so _notRegister[0] is used as it stands.
            if (DataCenter._notRegister.Any())
            {
                DataCenter._Product_Registration = new UC_Product_Registration(DataCenter._notRegister[0], false);

                DataCenter._MyDevice.Canvas_Main.Children.Clear();
                DataCenter._MyDevice.Canvas_Main.Children.Add(DataCenter._Product_Registration);
                DataCenter._MyDevice.grid_pop_window.Visibility = Visibility.Visible;
            }
            else
            {
                // With nothing left to register, the window is closed, the device page is rebuilt,
                // and the stored thank-you control is placed on the new page's canvas.
                DataCenter._W_RegisterPopContent.Close_Window();

                DataCenter._MyDevice = new UC_MyDevice(false);
                DataCenter._MyDevice.Devicer_UI();
                Class_Login._Container.ReplaceUC(DataCenter._MyDevice);

                DataCenter._MyDevice.Canvas_Main.Children.Clear();
                DataCenter._MyDevice.Canvas_Main.Children.Add(DataCenter._Product_Registration_Thanks);
                DataCenter._MyDevice.grid_pop_window.Visibility = Visibility.Visible;
            }
        }

        // Warranty
        private void Extends_Warranty_Click(object sender, RoutedEventArgs e)
        {
            // Launch errors are ignored, so a failed browser start leaves the popup unchanged.
            try 
            { 
                Process.Start("https://www.vendor.example/page/warranty");
            }
            catch { }
        }
    }
}
