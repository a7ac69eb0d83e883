/*
 * Shows a router login form for a product registration. The constructor picks a title from the
 * product name and keeps the registration record. A successful login followed by a serial-check
 * query replaces the canvas with the product registration form, which receives the returned chk
 * value. Closing resets the shared popup state and empties the canvas.
 */
using API_My_Device;
using ixleRex;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_RouterLogin.xaml 的互動邏輯
    /// </summary>
    public partial class UC_RouterLogin : System.Windows.Controls.UserControl
    {
        DataCenter.st_Registration g_reg;
        public UC_RouterLogin(DataCenter.st_Registration reg, bool Help)
        {
            InitializeComponent();
            // The title depends only on whether csProductName contains a specific model substring.
            if (reg.csProductName.Contains("AX6600-E"))
            {
                T_RouterTitle.Text = "Welcome to PELRAVEL GRAX66";
            }
            else
            {
                T_RouterTitle.Text = "Welcome to PELRAVEL GRAXE66";
            }
            g_reg = reg;
        }

        private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
        {
            // Drags whichever application window is currently active, letting this area act as a
            // title bar.
            System.Windows.Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive).DragMove();
        }
        private void Router_Login_Close_Click(object sender, RoutedEventArgs e)
        {
            C_Log.Print("Router Login Close click");
            // Unlike the helper panel's close, this removes every child of the main canvas and
            // also resets the shared registration flags.
            DataCenter._notRegister = null;
            DataCenter._MyDevice.grid_pop_window.Visibility = System.Windows.Visibility.Collapsed;
            DataCenter._MyDevice.Canvas_Main.Children.Clear();
            Class_Login.CheckProductAdd = false;
        }

        private void Router_Login_Click(object sender, RoutedEventArgs e)
        {
            // Both router calls report success as result 0. If login or the serial query fails,
            // nothing changes and the form stays open for another try.
            if (Class_Login._Container.galreLio.cmd_login(text_router_account.Text, text_router_password.Text).result == 0)
            {
                C_Log.Print("Login Success");

                //RRT:get sn & chk
                status_result_obj obj = Class_Login._Container.galreLio.cmd_get_sn_chk();

                if (obj.result == 0)
                {
                    C_Log.Print("Get Status Success");
                    // chk must be stored in g_reg before the registration form is built, because
                    // g_reg is what that form receives.
                    g_reg.chk = obj.chk;

                    DataCenter._Product_Registration = new UC_Product_Registration(g_reg, false);
                    DataCenter._MyDevice.Canvas_Main.Children.Clear();
                    DataCenter._MyDevice.Canvas_Main.Children.Add(DataCenter._Product_Registration);
                    DataCenter._MyDevice.grid_pop_window.Visibility = System.Windows.Visibility.Visible;
                }
            }
        }
    }
}
