/*
 * Sends the user of the add-product button to one of three places: the registration and login page
 * when not logged in, a no-network warning popup when the connection check fails, or otherwise a
 * product registration popup on the device screen. It works only through shared static state in
 * DataCenter and Class_Login.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_Device_Add_Component.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Device_Add_Component : UserControl
    {
        /// <summary>
        /// Each successful click marks this same field as OTHER, adds it to _notRegister and hands
        /// it to a new UC_Product_Registration.
        /// </summary>
        DataCenter.st_Registration g_registration_data = new DataCenter.st_Registration();
        public UC_Device_Add_Component()
        {
            InitializeComponent();
           
        }
        private void Add_New_Product_Click(object sender, RoutedEventArgs e)
        {
            // Login is checked before the network, so a logged-out user goes to the login page
            // even when offline.
            if (Class_Login.Login_Status == false)
            {
                DataCenter._RegisterLogin.Pop_Login.Visibility = Visibility.Visible;
                Class_Login._Container.ReplaceUC(DataCenter._RegisterLogin); //切換到註冊頁
            }
            else
            {
                if (Class_Login.Check_Internet_Conn() == false)
                {
                    ixleRex.C_Log.Print("NoNetwork");
                    DataCenter._MyDevice.Show_Warning((string)TryFindResource("T_String_No_Network"));
                    DataCenter._MyDevice.Canvas_Main.Children.Clear();
                    DataCenter._MyDevice.Canvas_Main.Children.Add(new UserControl());
                    DataCenter._MyDevice.grid_pop_window.Visibility = Visibility.Visible;
                    DataCenter._W_RegisterPopContent.Show_Warning((string)TryFindResource("T_String_No_Network"));
                    Class_Login._PopWindow_Stack.Clear();
                }
                else
                {
                    DataCenter._MyDevice.Canvas_Main.Children.Clear();
                    // Created on first use so the Add below has a list to append to.
                    if (DataCenter._notRegister == null)
                        DataCenter._notRegister = new List<DataCenter.st_Registration>();

                    g_registration_data.type = DataCenter.REGISTER_PRODUCT_TYPE.OTHER;
                    DataCenter._notRegister.Add(g_registration_data);
                    DataCenter._Product_Registration = new UC_Product_Registration(g_registration_data, true);

                    Class_Login.CheckProductAdd = true;

                    // Canvas_Main was cleared above, so the registration control is its only child
                    // when the popup grid is shown.
                    DataCenter._MyDevice.Canvas_Main.Children.Add(DataCenter._Product_Registration);
                    DataCenter._MyDevice.grid_pop_window.Visibility = Visibility.Visible;


                }
            }
        }
    }
}
