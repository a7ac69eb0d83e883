/*
 * Registers a product by serial number and a chosen product type, and opens the registration
 * helper window on request. The serial box uses the localized T_Serial_Number text as a
 * placeholder: the focus handlers clear and restore it, and Submit_Click treats it as empty.
 * Selection_Changed maps the chosen type label to g_other_type, which Submit_Click sends with the
 * serial. After a submit, the local device database is reread and the row for the entered serial
 * decides which warning or popup appears. The device page in DataCenter._MyDevice is then rebuilt
 * and swapped in through Class_Login._Container.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using BriteRix;
using ixleRex;
using C_Log = ixleRex.C_Log;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Dynamic;
using System.Linq.Expressions;
using System.Management;
using System.Reflection.Emit;
using System.Security.Policy;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace UC_Dynamic
{
    // 小視窗
    public partial class UC_Product_Registration_Help : UserControl
    {
        /// <summary>
        /// Product type picked in type_box; it is set by Selection_Changed and sent with the serial
        /// number by Submit_Click.
        /// </summary>
        private DataCenter.REGISTER_PRODUCT_TYPE g_other_type;
        public UC_Product_Registration_Help()
        {
            InitializeComponent();
        }

        //---------------------------------------- 基本操作 ----------------------------------------
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void Product_Registration_Help_Close_Click(object sender, RoutedEventArgs e)
        {
            C_Log.Print("Product Registration Help Close click");
            // Clearing the whole main canvas removes this popup along with anything else drawn on
            // it.
            DataCenter._MyDevice.Canvas_Main.Children.Clear();
        }        

        // 背景：光標進
        private void Serial_Got_Focus(object sender, RoutedEventArgs e)
        {
            // Positions the custom caret element at the text box's insertion point; the caret is
            // shown only while the box has focus.
            Class_Login.MoveCustomCaret(sender as TextBox, Caret);
            Caret.Visibility = Visibility.Visible;
            // The box shows the localized serial-number hint while it is empty, so focus removes
            // the hint and switches to the typing color.
            if (serial_textbox.Text == (string)FindResource("T_Serial_Number"))
            {
                serial_textbox.Text = "";
                serial_textbox.Foreground = (Brush)((SolidColorBrush)Application.Current.Resources["Style_MyDevice_Color_Caret"]);
            }
        }
        // 背景：光標出
        private void Serial_Lost_Focus(object sender, RoutedEventArgs e)
        {
            Caret.Visibility = Visibility.Collapsed;
            // Restores the hint only if the user left the box empty; any typed text is kept as it
            // is.
            if (serial_textbox.Text == "")
            {
                serial_textbox.Text = (string)FindResource("T_Serial_Number");
                serial_textbox.Foreground = (Brush)((SolidColorBrush)Application.Current.Resources["Style_MyDevice_Color_TextBox_Foreground"]);
            }
        }       

        //---------------------------------- Step6.產品 serial number註冊按鈕a事件 ---
        /// <summary>
        /// 註冊說明按钮 点击事件:開啟註冊協助分類視窗
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Product_Registration_Help_btn_Click(object sender, RoutedEventArgs e)
        {
            C_Log.Print("Product Registration Help click");
            // The category window is created once and reused through DataCenter, so later clicks
            // show the same instance.
            if (DataCenter._Registration_Helper_Category == null)
            {
                DataCenter._Registration_Helper_Category = new UC_Registration_Helper_Category();
            }

            // A WPF element can have only one parent, so the window is detached from wherever it
            // was last shown before it is added to the main canvas; adding it while still attached
            // would throw.
            Panel parentPanel = VisualTreeHelper.GetParent(DataCenter._Registration_Helper_Category) as Panel;
            if (parentPanel!=null)
            {
                parentPanel.Children.Remove(DataCenter._Registration_Helper_Category);
            }
            DataCenter._MyDevice.Canvas_Main.Children.Add(DataCenter._Registration_Helper_Category);
            DataCenter._MyDevice.grid_pop_window.Visibility = Visibility.Visible;
        }

        // 點壓游標 
        private void SN_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // Keeps the custom caret in step with clicks and arrow-key moves inside the serial
            // box.
            Class_Login.MoveCustomCaret(sender as TextBox, Caret);
        }

        /// <summary>
        /// 產品 serial number註冊 送出按钮 点击事件:產品 serial number註冊
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Submit_Click(object sender, RoutedEventArgs e)
        {
            // 無網路
            if (!Class_Login.Check_Internet_Conn())
            {
                C_Log.Print("NoNetwork");
                DataCenter._W_RegisterPopContent.Show_Warning((string)TryFindResource("T_String_No_Network"));
                return;
            }

            // serial number欄位為空
            if (serial_textbox.Text == "" || serial_textbox.Text == (string)FindResource("T_Serial_Number"))
            {
                C_Log.Print("SN Empty");
                DataCenter._W_RegisterPopContent.Show_Warning((string)TryFindResource("T_Enter_SN"));
                return;
            }
            // The checks run in the order network, serial, type, and each one shows a single
            // warning and returns before any database work or cursor change.
            if (type_box.SelectedItem == null)
            {
                C_Log.Print("No type");
                DataCenter._W_RegisterPopContent.Show_Warning("Choose the product type.");
                return;
            }

            Class_Login.st_Account c_Login_Account = Class_Login._st_Account;
            // The wait cursor stays on until the last line of this method, covering the network
            // calls and database reads below.
            Mouse.OverrideCursor = Cursors.Wait;

            // 檢查DB是否存在(無:創建DB，有:讀DB)
            if (DB.Create_DB_My_Device())
            {
                string sn = serial_textbox.Text;

                // 新型產品產品(非旗下三項)註冊
                Class_Login.Get_Other_Registration_New(sn, g_other_type);
                Class_Login.Get_Product_StoreList();

                // 取得註冊產品清單
                DataCenter._st_Registration = DB.Select_All_My_Device_New();

                // 若註冊產品不為空
                if (DataCenter._st_Registration != null)
                {
                    // 取得產品圖片
                    Class_Product.GetProduct_Pic();

                    // Looks for the entered serial among the device rows; an empty result means
                    // the registration left no row, e.g. serial "ABC" with no row whose
                    // csSerialNumber is "ABC" gives the failure warning.
                    List<DataCenter.st_Registration> newsss = DataCenter._st_Registration.FindAll(s => s.csSerialNumber == sn);

                    if (newsss.Count == 0)
                    {
                        DataCenter._W_RegisterPopContent.Show_Warning((string)TryFindResource("T_Registration_fail"));
                    }
                    else
                    {
                        if (newsss[0].bIsRegistered == true)
                        {
                            C_Log.Print("S/N already register");
                            DataCenter._W_RegisterPopContent.Show_Warning((string)TryFindResource("T_Registration_Product_AlreadyRegist"));
                        }

                        else
                        {
                            // 取得沒做註冊的產品清單
                            DataCenter._notRegister = DataCenter._st_Registration.FindAll(s => s.bIsRegistered == false);
                            // newsss[0] is unregistered here, so the FindAll above includes it and
                            // _notRegister has at least one item; writing it to index 0 makes the
                            // registration view open on the serial just entered.
                            DataCenter._notRegister[0] = newsss[0];

                            DataCenter._Product_Registration = new UC_Product_Registration(DataCenter._notRegister[0], false);

                            DataCenter._MyDevice.Canvas_Main.Children.Clear();
                            DataCenter._MyDevice.Canvas_Main.Children.Add(DataCenter._Product_Registration);
                            DataCenter._MyDevice.grid_pop_window.Visibility = Visibility.Visible;
                        }
                        
                        // Whether the serial was already registered or was just opened for
                        // registration, the device page is rebuilt with a fresh UC_MyDevice and
                        // swapped into the container; the no-match branch skips this.
                        DataCenter._MyDevice = new UC_MyDevice(false);
                        DataCenter._MyDevice.Devicer_UI();
                        Class_Login._Container.ReplaceUC(DataCenter._MyDevice);
                    }
                   
                }
                else // 無資料
                {
                    // With no rows, or when the database step fails, the device page is still
                    // rebuilt so the list shows the current state.
                    DataCenter._MyDevice = new UC_MyDevice(false);
                    DataCenter._MyDevice.Devicer_UI();
                    Class_Login._Container.ReplaceUC(DataCenter._MyDevice);
                }
            }
            else // 無資料
            {
                DataCenter._MyDevice = new UC_MyDevice(false);
                DataCenter._MyDevice.Devicer_UI();
                Class_Login._Container.ReplaceUC(DataCenter._MyDevice);
            }

            Mouse.OverrideCursor = Cursors.Arrow;
        }

        private void Selection_Changed(object sender, SelectionChangedEventArgs e)
        {
            // Ignores the event when the selection is cleared; otherwise the cast below would act
            // on a null item.
            if ((sender as ComboBox).SelectedItem == null)
            {
                return;
            }
            // Reads the label of the selected ComboBoxItem with an exact, case-sensitive match,
            // e.g. "Graphics Card" gives VGA, while any label not listed, such as "graphics card",
            // gives OTHER.
            String selectedContent = (String)((ComboBoxItem)type_box.SelectedValue).Content;
            if (selectedContent.Equals("Monitor"))
            {
                g_other_type = DataCenter.REGISTER_PRODUCT_TYPE.MONITOR;
            }
            else if (selectedContent.Equals("Graphics Card"))
            {
                g_other_type = DataCenter.REGISTER_PRODUCT_TYPE.VGA;
            }
            else if (selectedContent.Equals("Desktop"))
            {
                g_other_type = DataCenter.REGISTER_PRODUCT_TYPE.DESKTOP;
            }
            else
            {
                g_other_type = DataCenter.REGISTER_PRODUCT_TYPE.OTHER; ;
            }
        }
    }
}
