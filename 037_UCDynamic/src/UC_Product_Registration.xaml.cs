/*
 * Drives a WPF form that registers one product: it shows the product and its serial, lets the user
 * pick purchase date, country, store, channel and a receipt image, checks them, and posts them
 * through DataCenter._api. The constructor stores the registration record in g_reg, and
 * UserControl_Loaded fills the country list and decides whether the serial is shown or must be
 * typed. CheckCHK_Click asks the server whether the serial is free and whether a CHK code is
 * needed, and caches each answer per serial in _checkCHKCache. Submit_Click reads bCheckCHK and
 * g_country when it builds the request. On success the record goes into the local database and
 * DataCenter._st_Registration, and the shared pop-up in DataCenter._MyDevice switches to the
 * completion view.
 */
using CS_CommonAPI;
using BriteRix;
using static BriteRix.PelravelMemberCenterApi;
using ixleRex;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Application = System.Windows.Application;
using Button = System.Windows.Controls.Button;
using CheckBox = System.Windows.Controls.CheckBox;
using ComboBox = System.Windows.Controls.ComboBox;
using ContextMenu = System.Windows.Controls.ContextMenu;
using ListView = System.Windows.Controls.ListView;
using MenuItem = System.Windows.Controls.MenuItem;
using Registry = Microsoft.Win32.Registry;
using RegistryKey = Microsoft.Win32.RegistryKey;
using TextBox = System.Windows.Controls.TextBox;
using UserControl = System.Windows.Controls.UserControl;
using Microsoft.Win32;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_Product_Registration.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Product_Registration : System.Windows.Controls.UserControl
    {
        private List<ProductItem> radio_Product_List = new List<ProductItem>();
        /// <summary>
        /// Country last chosen in wherebuy_country_combo. Country_Selection_Changed sets it and
        /// Submit_Click passes it to Product_Registration_PoseData_New. It stays null until the
        /// user picks a country.
        /// </summary>
        private string g_country;

        /// <summary>
        /// Last serial text seen by SN_SelectionChanged. A difference from the current text is what
        /// counts as an edit, so caret moves alone do not reset the CHK state.
        /// </summary>
        private string old_string = "";

        /// <summary>
        /// Display text (Content) of the checked purchase-channel box, copied into csWhere_to_buy
        /// on submit. It is emptied when the handler runs for a box that is no longer checked.
        /// </summary>
        private string tmp_where_to_buy;

        /// <summary>
        /// Fixed English label for the same channel ("Retail store", "Online Shopping" or "3C
        /// Store"), copied into Azure_where_to_buy. Unlike the checkbox text, it does not change
        /// with the checkbox Content.
        /// </summary>
        private string tmp_Azure_where_to_buy;
        /// <summary>
        /// Registration record handed in by the caller. It seeds the displayed serial, product
        /// name, type and any preset CHK, and Submit_Click starts from it when filling in the
        /// request.
        /// </summary>
        DataCenter.st_Registration g_reg;

        /// <summary>
        /// Taken from the constructor and set to false once a submit attempt gets an answer from
        /// the server.
        /// </summary>
        private bool IsAddFormHelp;

        /// <summary>
        /// Keeps the record and flag, then builds the registration-failure warning from three
        /// inlines: the first resource text, a hyperlink that opens its page through the shell, and
        /// the third resource text. An exception while building the inlines is logged, and the
        /// warning keeps whatever was added before it.
        /// </summary>
        public UC_Product_Registration(DataCenter.st_Registration reg, bool Help)
        {
            // InitializeComponent must run first, because it assigns the named elements such as
            // Registation_warning_text1 that are used below.
            InitializeComponent();

            g_reg = reg;
            IsAddFormHelp = Help;
            ixleRex.C_Log.Print(g_reg.csProductPicPath);

            System.Windows.Documents.Hyperlink hyperlink_RegError = new System.Windows.Documents.Hyperlink(new System.Windows.Documents.Run(this.TryFindResource("T_Registration_fail_url2") as string)) { NavigateUri = new Uri(@"https://account.vendor.example/products/registration/step1") };
            hyperlink_RegError.Style = this.TryFindResource("Style_Hyperlink_CreateAccount_Success_Terms_Policy") as Style;
            hyperlink_RegError.RequestNavigate += new System.Windows.Navigation.RequestNavigateEventHandler(Terms_RegError_Hyperlink_RequestNavigate);
            // Cleared first so the warning holds only the inlines added below.
            Registation_warning_text1.Inlines.Clear();
            string register_term_policy = (string)this.TryFindResource("T_String_ReadTerms_2");

            try
            {
                TextBlock I_TextBlock1 = new TextBlock();
                I_TextBlock1.Text = (string)this.TryFindResource("T_Registration_fail_url1");
                I_TextBlock1.Style = (Style)this.TryFindResource("Style_TextBlock_Warning");

                TextBlock I_TextBlock2 = new TextBlock();
                I_TextBlock2.Style = (Style)this.TryFindResource("Style_TextBlock_Warning");
                I_TextBlock2.Text = (string)this.TryFindResource("T_Registration_fail_url3");

                System.Windows.Documents.Run run_1 = new System.Windows.Documents.Run(this.TryFindResource("T_Registration_fail_url1") as string);
                System.Windows.Documents.Run run_2 = new System.Windows.Documents.Run(this.TryFindResource("T_Registration_fail_url3") as string);
                Registation_warning_text1.Inlines.Add(run_1);
                Registation_warning_text1.Inlines.Add(hyperlink_RegError);
                Registation_warning_text1.Inlines.Add(run_2);
            }
            catch (Exception ex)
            {
                ixleRex.C_Log.Print("Init Hyperlink:" + ex.ToString());
            }

        }

        /// <summary>
        /// Hands the hyperlink target to the shell through Process.Start. A failure to launch is
        /// swallowed, so the form stays open.
        /// </summary>
        private void Terms_RegError_Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(e.Uri.ToString());
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs on each load. It shows the product picture, fills the purchase-country list once,
        /// then chooses between showing the known serial and asking the user to type one.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The image is loaded only when the path exists, and any decode error is ignored, so
            // the control still opens without a picture.
            if (File.Exists(g_reg.csProductPicPath))
            {
                try
                {
                    var uriImage = new Uri(g_reg.csProductPicPath, UriKind.Absolute);
                    BitmapImage bitmap = new BitmapImage(uriImage);
                    img_product.Source = bitmap;
                }
                catch
                {
                }
            }


            // Fetches the country list if it was never loaded. The steps below read
            // Class_Login.list_country and Class_Login.vec_Country, which other parts of the
            // program also use.
            if (Class_Login.list_country == null)
            {
                Class_Login._Container.Get_Country1();
            }
            // The combo is filled only while it is empty, so loading the same control again does
            // not add every country a second time.
            if (wherebuy_country_combo.Items.Count == 0)
            {
                ixleRex.C_Log.Print("Product Registration(1)");
                // An empty vec_Country means no earlier load has built the cached list of names
                // yet.
                if (Class_Login.vec_Country.Count == 0)
                { //第一次進來
                    ixleRex.C_Log.Print("Product Registration(2)");
                    try
                    {
                        // The downloaded list has no countries, so they are requested again
                        // through getUserToken_Country. The code then copies whatever
                        // Class_Login.vec_Country holds after that call.
                        if (Class_Login.list_country.data.countries.Count == 0)
                        {
                            ixleRex.C_Log.Print("Product Registration(3)");
                            DataCenter._api.getUserToken_Country();
                            ixleRex.C_Log.Print("Product Registration(4)");
                            foreach (string item_data in Class_Login.vec_Country)
                            {
                                wherebuy_country_combo.Items.Add(item_data);
                            }
                            ixleRex.C_Log.Print("Product Registration(5):" + Class_Login.vec_Country.Count.ToString() + ":" + wherebuy_country_combo.Items.Count.ToString());
                            // If the server gave nothing, the built-in Country._Country names are
                            // used so the user can still choose.
                            if (wherebuy_country_combo.Items.Count == 0)
                            {
                                ixleRex.C_Log.Print("Product Registration(13)");
                                foreach (string item_data in Country._Country)
                                {
                                    wherebuy_country_combo.Items.Add(item_data);
                                }
                            }

                        }
                        else
                        {
                            ixleRex.C_Log.Print("Product Registration(6)");
                            try
                            {
                                ixleRex.C_Log.Print("Product Registration(11):" + Class_Login.list_country.return_code + ":" + Class_Login.list_country.data.countries.Count.ToString());
                            }
                            catch
                            {
                            }
                            // Copies each trimmed country name into both the shared vec_Country
                            // cache and the combo. Later loads then take the else branch below and
                            // skip this conversion.
                            for (int a = 0; a < Class_Login.list_country.data.countries.Count(); a++)
                            {
                                string tmp_country = Class_Login.list_country.data.countries[a].name.Trim();
                                Class_Login.vec_Country.Add(tmp_country);
                                wherebuy_country_combo.Items.Add(tmp_country);
                            }
                            ixleRex.C_Log.Print("Product Registration(7):" + Class_Login.vec_Country.Count.ToString() + ":" + wherebuy_country_combo.Items.Count.ToString());
                            if (wherebuy_country_combo.Items.Count == 0)
                            {
                                ixleRex.C_Log.Print("Product Registration(14)");
                                foreach (string item_data in Country._Country)
                                {
                                    wherebuy_country_combo.Items.Add(item_data);
                                }
                            }
                        }
                    }
                    catch
                    {
                        // Any exception above lands here, such as list_country or its data being
                        // null. The built-in list is used only when nothing was added yet.
                        if (wherebuy_country_combo.Items.Count == 0)
                        {
                            foreach (string item_data in Country._Country)
                            {
                                wherebuy_country_combo.Items.Add(item_data);
                            }
                        }
                    }
                    ixleRex.C_Log.Print("Product Registration(8)");
                }
                else
                {
                    ixleRex.C_Log.Print("Product Registration(9)");
                    try
                    {
                        // Diagnostic logging only. If list_country is null this line throws, and
                        // the exception is ignored.
                        ixleRex.C_Log.Print("Product Registration(12):" + Class_Login.list_country.return_code + ":" + Class_Login.list_country.data.countries.Count.ToString());
                    }
                    catch
                    {
                    }
                    // Reuses the names cached by an earlier load.
                    foreach (string item_data in Class_Login.vec_Country)
                    {
                        wherebuy_country_combo.Items.Add(item_data);
                    }
                    ixleRex.C_Log.Print("Product Registration(10):" + Class_Login.vec_Country.Count.ToString() + ":" + wherebuy_country_combo.Items.Count.ToString());
                    if (wherebuy_country_combo.Items.Count == 0)
                    {
                        ixleRex.C_Log.Print("Product Registration(15)");
                        foreach (string item_data in Country._Country)
                        {
                            wherebuy_country_combo.Items.Add(item_data);
                        }
                    }
                }
            }
            // A product that has a name and is not yet registered gets its name shown; otherwise
            // only the serial area is set up. In every branch a known serial is shown read-only,
            // preferring csExternalCode over csSerialNumber, and the search button and entry box
            // are hidden. With no serial, the entry box and search button are shown instead.
            if (g_reg.csProductName != "" && !g_reg.bIsRegistered)
            {
                product_name_textblock.Text = g_reg.csProductName;
                // The per-type branches differ only in which serial widgets they touch. MB also
                // makes with_sn_number visible, and only VGA hides with_sn and shows image_sn when
                // the serial is missing.
                if (g_reg.type == DataCenter.REGISTER_PRODUCT_TYPE.MB)
                {
                    if (!string.IsNullOrEmpty(g_reg.csSerialNumber))
                    {
                        with_sn.Visibility = Visibility.Visible;
                        if (!string.IsNullOrEmpty(g_reg.csExternalCode))
                        {
                            with_sn_number.Text = g_reg.csExternalCode;
                        }
                        else
                        {
                            with_sn_number.Text = g_reg.csSerialNumber;
                        }
                        with_sn_number.Visibility = Visibility.Visible;
                        image_sn.Visibility = Visibility.Hidden;
                        btn_sn_search.Visibility = Visibility.Hidden;
                        enter_sn.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        with_sn_number.Visibility = Visibility.Hidden;
                        btn_sn_search.Visibility = Visibility.Visible;
                        enter_sn.Visibility = Visibility.Visible;
                    }
                }
                else if (g_reg.type == DataCenter.REGISTER_PRODUCT_TYPE.VGA)
                {
                    if (!string.IsNullOrEmpty(g_reg.csSerialNumber))
                    {
                        with_sn.Visibility = Visibility.Visible;
                        if (!string.IsNullOrEmpty(g_reg.csExternalCode))
                        {
                            with_sn_number.Text = g_reg.csExternalCode;
                        }
                        else
                        {
                            with_sn_number.Text = g_reg.csSerialNumber;
                        }
                        image_sn.Visibility = Visibility.Hidden;
                        btn_sn_search.Visibility = Visibility.Hidden;
                        enter_sn.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        with_sn.Visibility = Visibility.Hidden;
                        image_sn.Visibility = Visibility.Visible;
                        btn_sn_search.Visibility = Visibility.Visible;
                        enter_sn.Visibility = Visibility.Visible;
                    }
                }
                else if (g_reg.type == DataCenter.REGISTER_PRODUCT_TYPE.NB)
                {
                    if (!string.IsNullOrEmpty(g_reg.csSerialNumber))
                    {
                        with_sn.Visibility = Visibility.Visible;
                        if (!string.IsNullOrEmpty(g_reg.csExternalCode))
                        {
                            with_sn_number.Text = g_reg.csExternalCode;
                        }
                        else
                        {
                            with_sn_number.Text = g_reg.csSerialNumber;
                        }
                        image_sn.Visibility = Visibility.Hidden;
                        btn_sn_search.Visibility = Visibility.Hidden;
                        enter_sn.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        with_sn_number.Visibility = Visibility.Hidden;
                        btn_sn_search.Visibility = Visibility.Visible;
                        enter_sn.Visibility = Visibility.Visible;
                    }
                }
                else//其他產品
                {
                    if (!string.IsNullOrEmpty(g_reg.csSerialNumber))
                    {
                        with_sn.Visibility = Visibility.Visible;
                        if (!string.IsNullOrEmpty(g_reg.csExternalCode))
                        {
                            with_sn_number.Text = g_reg.csExternalCode;
                        }
                        else
                        {
                            with_sn_number.Text = g_reg.csSerialNumber;
                        }
                        image_sn.Visibility = Visibility.Hidden;
                        btn_sn_search.Visibility = Visibility.Hidden;
                        enter_sn.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        with_sn_number.Visibility = Visibility.Hidden;
                        btn_sn_search.Visibility = Visibility.Visible;
                        enter_sn.Visibility = Visibility.Visible;
                    }
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(g_reg.csSerialNumber))
                {
                    with_sn.Visibility = Visibility.Visible;
                    if (!string.IsNullOrEmpty(g_reg.csExternalCode))
                    {
                        with_sn_number.Text = g_reg.csExternalCode;
                    }
                    else
                    {
                        with_sn_number.Text = g_reg.csSerialNumber;
                    }
                    image_sn.Visibility = Visibility.Hidden;
                    btn_sn_search.Visibility = Visibility.Hidden;
                    enter_sn.Visibility = Visibility.Hidden;
                }
                else
                {
                    with_sn_number.Visibility = Visibility.Hidden;
                    btn_sn_search.Visibility = Visibility.Visible;
                    enter_sn.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Drops cached CHK answers, so a later form queries the server again.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            _checkCHKCache.Clear();
        }

        private void Canvas_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Closes the pop-up. It clears DataCenter._notRegister, hides the host grid and the
        /// main-window mask, and removes this control by clearing Canvas_Main. It also resets
        /// CheckProductAdd, which Search_SN_Click reads to choose a helper, and empties the CHK
        /// cache.
        /// </summary>
        private void Product_Registration_Close_Click(object sender, RoutedEventArgs e)
        {
            ixleRex.C_Log.Print("Product Registration Close click");
            DataCenter._notRegister = null;
            DataCenter._MyDevice.grid_pop_window.Visibility = Visibility.Collapsed;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            DataCenter._MyDevice.Canvas_Main.Children.Clear();
            Class_Login.CheckProductAdd = false;
            _checkCHKCache.Clear();
        }

        /// <summary>
        /// Only the "Other" store entry reveals the free-text store box. Submit_Click then takes
        /// the store name from that box.
        /// </summary>
        private void Store_Selection_Changed(object sender, SelectionChangedEventArgs e)
        {
            if ((sender as System.Windows.Controls.ComboBox).SelectedItem == null)
                return;

            if ((sender as System.Windows.Controls.ComboBox).SelectedItem.ToString().Equals("Other"))
                store_textbox.Visibility = Visibility.Visible;
            else
                store_textbox.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Placeholder handling: the resource text T_Enter_store_name stands in for an empty value.
        /// Focus removes it and switches to the typing colour, and Store_Lost_Focus puts it back if
        /// the box is left empty. Submit_Click treats that text as no store name.
        /// </summary>
        private void Store_Got_Focus(object sender, RoutedEventArgs e)
        {
            Class_Login.MoveCustomCaret(sender as TextBox, this.Caret1);
            Caret1.Visibility = Visibility.Visible;

            if (store_textbox.Text == (string)this.FindResource("T_Enter_store_name"))
            {
                store_textbox.Text = "";
                store_textbox.Foreground = System.Windows.Application.Current.Resources["Style_MyDevice_Color_Caret"] as SolidColorBrush;
            }
        }
        private void Store_Lost_Focus(object sender, RoutedEventArgs e)
        {
            Caret1.Visibility = Visibility.Collapsed;
            if (store_textbox.Text == "")
            {
                store_textbox.Text = (string)this.FindResource("T_Enter_store_name");
                store_textbox.Foreground = System.Windows.Application.Current.Resources["Style_MyDevice_Color_TextBox_Foreground"] as SolidColorBrush;
            }
        }

        /// <summary>
        /// Sets the serial box colour from its content: the placeholder colour while it holds
        /// T_Enter_SN, the typing colour otherwise. It is public so code that changes the text can
        /// refresh the colour.
        /// </summary>
        public void ColorChange()
        {

            if (serial_text_enter.Text == (string)this.FindResource("T_Enter_SN"))
            {
                serial_text_enter.Foreground = System.Windows.Application.Current.Resources["Style_MyDevice_Color_TextBox_Foreground"] as SolidColorBrush;
            }
            else
            {
                serial_text_enter.Foreground = System.Windows.Application.Current.Resources["Style_MyDevice_Color_Caret"] as SolidColorBrush;
            }
        }

        /// <summary>
        /// Same placeholder pattern as the store box, using T_Enter_SN. Submit_Click and
        /// CheckCHK_Click both treat that text as no serial.
        /// </summary>
        private void Serial_Got_Focus(object sender, RoutedEventArgs e)
        {
            Class_Login.MoveCustomCaret(sender as TextBox, this.Caret);
            Caret.Visibility = Visibility.Visible;

            if (serial_text_enter.Text == (string)this.FindResource("T_Enter_SN"))
            {
                serial_text_enter.Text = "";
                serial_text_enter.Foreground = System.Windows.Application.Current.Resources["Style_MyDevice_Color_Caret"] as SolidColorBrush;
            }
        }
        private void Serial_Lost_Focus(object sender, RoutedEventArgs e)
        {
            Caret.Visibility = Visibility.Collapsed;
            if (serial_text_enter.Text == "")
            {
                serial_text_enter.Text = (string)this.FindResource("T_Enter_SN");
                serial_text_enter.Foreground = System.Windows.Application.Current.Resources["Style_MyDevice_Color_TextBox_Foreground"] as SolidColorBrush;
            }
        }

        /// <summary>
        /// Validates the form step by step and submits it. bProWarning turns true at the first
        /// failed check, Show_Warning shows that single message, and every later step is skipped.
        /// Apart from the network check and the China page switch, nothing returns early. Values
        /// collect in tmp_reg, which starts from g_reg, and a successful server call ends with the
        /// local database, DataCenter._st_Registration and the main window updated.
        /// </summary>
        private void Submit_Click(object sender, RoutedEventArgs e)
        {
            ixleRex.C_Log.Print("Product Registration submit click");
            // Stops before any validation when there is no connection.
            if (!Class_Login.Check_Internet_Conn())
            {
                ixleRex.C_Log.Print("NoNetwork");
                this.Show_Warning((string)this.FindResource("T_String_No_Network"));
                return;
            }
            bool bProWarning = false;

            DataCenter.st_Registration tmp_reg = g_reg;

            // Each product type decides whether the typed or displayed serial replaces the
            // record's value. MB and unmatched types do so only when the record has no serial. VGA
            // and NB do so whenever the serial is not null, so an empty string is replaced but a
            // null one skips the check.
            if (tmp_reg.type == DataCenter.REGISTER_PRODUCT_TYPE.MB)
            {

                if (string.IsNullOrEmpty(tmp_reg.csSerialNumber))
                {
                    if (!bProWarning)
                    {
                        // The entry box wins while it is visible; otherwise the read-only
                        // displayed number is used. The placeholder T_Enter_SN counts as empty.
                        if (enter_sn.IsVisible)
                            tmp_reg.csSerialNumber = serial_text_enter.Text;
                        else if (string.IsNullOrEmpty(tmp_reg.csSerialNumber))
                            tmp_reg.csSerialNumber = with_sn_number.Text;

                        if (tmp_reg.csSerialNumber == "" || tmp_reg.csSerialNumber == (string)this.TryFindResource("T_Enter_SN"))
                        {
                            ixleRex.C_Log.Print("Enter_SN");
                            this.Show_Warning((string)this.TryFindResource("T_Enter_SN"));
                            bProWarning = true;
                        }
                    }
                }
            }
            else if (tmp_reg.type == DataCenter.REGISTER_PRODUCT_TYPE.VGA)
            {
                if (tmp_reg.csSerialNumber != null)
                {
                    if (!bProWarning)
                    {
                        if (enter_sn.IsVisible)
                            tmp_reg.csSerialNumber = serial_text_enter.Text;
                        else if (string.IsNullOrEmpty(tmp_reg.csSerialNumber))
                            tmp_reg.csSerialNumber = with_sn_number.Text;
                        if (tmp_reg.csSerialNumber == "" || tmp_reg.csSerialNumber == (string)this.TryFindResource("T_Enter_SN"))
                        {
                            ixleRex.C_Log.Print("Enter_SN");
                            this.Show_Warning((string)this.TryFindResource("T_Enter_SN"));
                            bProWarning = true;
                        }
                    }
                }
            }
            else if (tmp_reg.type == DataCenter.REGISTER_PRODUCT_TYPE.NB)
            {
                if (tmp_reg.csSerialNumber != null)
                {
                    if (!bProWarning)
                    {
                        if (enter_sn.IsVisible)
                            tmp_reg.csSerialNumber = serial_text_enter.Text;
                        else if (string.IsNullOrEmpty(tmp_reg.csSerialNumber))
                            tmp_reg.csSerialNumber = with_sn_number.Text;

                        if (tmp_reg.csSerialNumber == "" || tmp_reg.csSerialNumber == (string)this.TryFindResource("T_Enter_SN"))
                        {
                            ixleRex.C_Log.Print("Enter_SN");
                            this.Show_Warning((string)this.TryFindResource("T_Enter_SN"));
                            bProWarning = true;
                        }
                    }
                }
            }
            else
            {
                if (string.IsNullOrEmpty(tmp_reg.csSerialNumber))
                {
                    if (!bProWarning)
                    {
                        if (enter_sn.IsVisible)
                            tmp_reg.csSerialNumber = serial_text_enter.Text;
                        else if (string.IsNullOrEmpty(tmp_reg.csSerialNumber))
                            tmp_reg.csSerialNumber = with_sn_number.Text;

                        if (tmp_reg.csSerialNumber == "" || tmp_reg.csSerialNumber == (string)this.TryFindResource("T_Enter_SN"))
                        {
                            ixleRex.C_Log.Print("Enter_SN");
                            this.Show_Warning((string)this.TryFindResource("T_Enter_SN"));
                            bProWarning = true;
                        }
                    }
                }
            }
            // Trims whichever serial is kept, so surrounding spaces do not reach the request or
            // the serial matching below.
            if (tmp_reg.csSerialNumber != null)
            {
                tmp_reg.csSerialNumber = tmp_reg.csSerialNumber.Trim();
            }

            if (!bProWarning)
            {
                // When year, month and day are all picked, the date is built as year-MM-day. A
                // month value of 3 becomes "03", while the day text is used unchanged. Without a
                // full selection, the record's existing csPurchaseDate must parse exactly as
                // yyyy-MM-dd in the invariant culture.
                if (timePicker.year_box.SelectedValue != null && timePicker.month_box.SelectedValue != null && timePicker.day_box.SelectedValue != null)
                {
                    int int_month = Convert.ToInt32(timePicker.month_box.SelectedValue);
                    string string_month = int_month.ToString("D2");
                    string string_day = timePicker.day_box.SelectedValue.ToString();
                    tmp_reg.csPurchaseDate = timePicker.year_box.SelectedValue.ToString() + "-" + string_month + "-" + string_day;
                    if (tmp_reg.csPurchaseDate == "" || tmp_reg.csPurchaseDate == "YYYY-MM-DD")
                    {
                        this.Show_Warning((string)this.TryFindResource("T_Enter_purchase_date"));
                        bProWarning = true;
                    }

                }
                else
                {
                    string[] formats = { "yyyy-MM-dd" };
                    DateTime dt;
                    if (!DateTime.TryParseExact(tmp_reg.csPurchaseDate, formats, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dt))
                    {
                        this.Show_Warning((string)this.TryFindResource("T_Enter_purchase_date"));
                        bProWarning = true;
                    }
                }
            }

            if (!bProWarning)
            {
                // The country text becomes csCountry, which the China check further down compares
                // against.
                if (wherebuy_country_combo.SelectedItem == null)
                {
                    ixleRex.C_Log.Print("Country is not selected");
                    this.Show_Warning((string)this.TryFindResource("T_Registration_Select_Purchase_Country"));
                    bProWarning = true;
                }
                else
                {
                    tmp_reg.csCountry = wherebuy_country_combo.SelectedItem.ToString();
                }
            }

            if (!bProWarning)
            {
                // A listed store is used as is. "Other" requires the free-text box to hold
                // something other than empty text or its placeholder.
                if (store_combobox.SelectedItem == null)
                {
                    ixleRex.C_Log.Print("Store is not selected");
                    this.Show_Warning((string)this.TryFindResource("T_Enter_store_name"));
                    bProWarning = true;
                }
                else
                {
                    if (store_combobox.SelectedItem.ToString() == "Other")
                    {
                        if (store_textbox.Text == "" || store_textbox.Text == (string)this.FindResource("T_Enter_store_name"))
                        {
                            ixleRex.C_Log.Print("Store name empty");
                            this.Show_Warning((string)this.TryFindResource("T_Enter_store_name"));
                            bProWarning = true;
                        }
                        else
                        {
                            tmp_reg.csStore = store_textbox.Text;
                        }
                    }
                    else
                    {
                        tmp_reg.csStore = store_combobox.SelectedItem.ToString();
                    }
                }
            }

            if (!bProWarning)
            {
                // The three boxes act as one choice (see Where_to_Buy_Checked). If any is checked,
                // both channel strings stored by that handler are copied.
                if (Retail_Store_checkbox.IsChecked == false && Online_Shopping_checkbox.IsChecked == false && _3C_Store_checkbox.IsChecked == false)
                {
                    ixleRex.C_Log.Print("Where to Buy is not selected");
                    this.Show_Warning((string)this.TryFindResource("T_Enter_purchase_store"));
                    bProWarning = true;
                }
                else
                {
                    tmp_reg.csWhere_to_buy = tmp_where_to_buy;
                    tmp_reg.Azure_where_to_buy = tmp_Azure_where_to_buy;
                }
            }

            if (!bProWarning)
            {
                // The receipt path is the text of selectfile_textblock, set by SelectFile_Click.
                // The file must still exist at submit time, and the placeholder text fails this
                // check.
                if (!File.Exists(selectfile_textblock.Text))
                {
                    ixleRex.C_Log.Print("Buy prove is not selected");
                    this.Show_Warning("Please select invoice / receipt");
                    bProWarning = true;
                }
                else
                {
                    selectfile_textblock.Text.Replace("\\", "\\\\");
                    tmp_reg.buy_prove = selectfile_textblock.Text;
                }
            }

            if (!bProWarning)
            {
                // MB products bought in China need a second page. While China_canvas is Hidden,
                // this Submit only switches to that page, shows the back button and returns before
                // sending anything. The next Submit, with the page shown, requires first name,
                // last name, address and telephone. Each is rejected when empty or still showing
                // its placeholder resource.
                if (tmp_reg.type == DataCenter.REGISTER_PRODUCT_TYPE.MB)
                {
                    if (tmp_reg.csCountry == "China")
                    {
                        if (China_canvas.Visibility == Visibility.Hidden)
                        {
                            China_canvas.Visibility = Visibility.Visible;
                            Detail_canvas.Visibility = Visibility.Collapsed;
                            prev_button.Visibility = Visibility.Visible;
                            return;
                        }
                        else
                        {
                            if (!bProWarning)
                            {
                                if (string.IsNullOrEmpty(firstname_textbox.Text) || firstname_textbox.Text == (string)this.FindResource("T_String_FirstName"))
                                {
                                    ixleRex.C_Log.Print("firstname_textbox is empty");
                                    this.Show_Warning((string)this.TryFindResource("T_Enter_firstname"));
                                    bProWarning = true;
                                }
                                else
                                {
                                    tmp_reg.FirstName = firstname_textbox.Text;
                                }
                            }
                            if (!bProWarning)
                            {
                                if (string.IsNullOrEmpty(lastname_textbox.Text) || lastname_textbox.Text == (string)this.FindResource("T_String_LastName"))
                                {
                                    ixleRex.C_Log.Print("lastname_textbox is empty");
                                    this.Show_Warning((string)this.TryFindResource("T_Enter_lastname"));
                                    bProWarning = true;
                                }
                                else
                                {
                                    tmp_reg.LastName = lastname_textbox.Text;
                                }
                            }
                            if (!bProWarning)
                            {
                                if (string.IsNullOrEmpty(address_textbox.Text) || address_textbox.Text == (string)this.FindResource("T_Enter_address"))
                                {
                                    ixleRex.C_Log.Print("address_textbox is empty");
                                    this.Show_Warning((string)this.TryFindResource("T_Enter_address"));
                                    bProWarning = true;
                                }
                                else
                                {
                                    tmp_reg.Address = address_textbox.Text;
                                }
                            }
                            if (!bProWarning)
                            {
                                if (string.IsNullOrEmpty(telephone_textbox.Text) || telephone_textbox.Text == (string)this.FindResource("T_Enter_telephone"))
                                {
                                    ixleRex.C_Log.Print("telephone_textbox is empty");
                                    this.Show_Warning((string)this.TryFindResource("T_Enter_telephone"));
                                    bProWarning = true;
                                }
                                else
                                {
                                    tmp_reg.Telephone = telephone_textbox.Text;
                                }
                            }
                        }
                    }
                }
            }

            // All checks passed: build the request, post it and update local state.
            if (!bProWarning)
            {
                DataCenter.st_Registration _registerst = new DataCenter.st_Registration();
                _registerst = tmp_reg;

                // Shows the wait cursor while the blocking server call runs; it is reset to the
                // arrow at the end of this block.
                Mouse.OverrideCursor = Cursors.Wait;
                DataCenter.REGISTER_PRODUCT_TYPE type;
                // Only the DES-encrypted serial, using the keys held by Class_Login, is written to
                // the log.
                string hehe = Class_Login.DESEncrypt(tmp_reg.csSerialNumber, Class_Login.DKey, Class_Login.Div);
                ixleRex.C_Log.Print("Enter :" + hehe);
                Dictionary<string, object> Register_PoseData;
                // The CHK text is sent only when CheckCHK_Click or a preset g_reg.chk set
                // bCheckCHK; otherwise null is passed.
                if (bCheckCHK)
                    Register_PoseData = Class_Login.Product_Registration_PoseData_New(_registerst, g_country, chk_text_enter.Text);
                else
                    Register_PoseData = Class_Login.Product_Registration_PoseData_New(_registerst, g_country, null);

                try
                {
                    // Logs an encrypted JSON copy of the request with Stream values left out,
                    // since those cannot be written as JSON. A failure here only skips the log
                    // line.
                    hehe = Class_Login.DESEncrypt(CS_CommonAPI.EX_JSON.JSONSerializer<Dictionary<string, object>>(Register_PoseData.
                                            Where(kvp => !(kvp.Value is System.IO.Stream)).ToDictionary(kvp => kvp.Key, kvp => kvp.Value)), Class_Login.DKey, Class_Login.Div);
                    ixleRex.C_Log.Print("Send Product:" + hehe);
                }
                catch
                {

                }

                // A null result is taken as failure, and the registration-failure panel is shown
                // in that case.
                pelravel_member_data tmp_data = DataCenter._api.getUserToken_ProductRegistration(Register_PoseData);

                if (tmp_data != null)
                {
                    // DataCenter.Register_ForAI holds one JSON object, and wrapping it in brackets
                    // lets it parse as a one-item list.
                    List<Struct.registration_product> DataForAI_ = CS_CommonAPI.EX_JSON.JSONDeSerializer<List<Struct.registration_product>>("[" + DataCenter.Register_ForAI + "]");
                    if (DataForAI_ != null)
                    {
                        ixleRex.C_Log.Print("Product Success");

                        // The list is serialized again as UTF-8 and placed after the first 8 bytes
                        // of CMD_LU_RegisterData, which Array.Resize keeps. For a 120-byte JSON
                        // the array becomes 128 bytes, with the JSON at indexes 8 to 127, and it
                        // is sent with C_Client.SendData.
                        byte[] by = System.Text.Encoding.UTF8.GetBytes((CS_CommonAPI.EX_JSON.JSONSerializer<List<Struct.registration_product>>(DataForAI_)));
                        Array.Resize(ref DataCenter.CMD_LU_RegisterData, 8 + by.Length);
                        Array.Copy(by, 0, DataCenter.CMD_LU_RegisterData, 8, by.Length);
                        C_Client.SendData(9999, DataCenter.CMD_LU_RegisterData);
                    }

                    ixleRex.C_Log.Print("Update Success");
                    // Fields are overwritten with what the server returned, so the local copy
                    // matches the server's product name, code and dates. The record is also marked
                    // as registered by this user.
                    type = Class_Login.Compare_Type(tmp_data.product);

                    _registerst.csExternalCode = tmp_data.product_sn;
                    _registerst.type = type;
                    _registerst.csProductName = tmp_data.product_name;
                    _registerst.csPurchaseDate = tmp_data.purchase_date;
                    _registerst.register_date = tmp_data.register_date;
                    _registerst.bIsRegistered = true;
                    _registerst.is_register = "self";
                    Class_Login._ProductType = type;
                    // The record is inserted whatever Create_DB_My_Device returns, but the
                    // in-memory list and UI are updated only when it reports success.
                    bool Create_DB_Success = DB.Create_DB_My_Device();
                    DB.Insert_My_Device(_registerst);
                    if (Create_DB_Success)
                    {
                        // Removes any entry that shares the serial or external code before adding
                        // the new one, so the list keeps one entry per product.
                        List<DataCenter.st_Registration> temp_list = DataCenter._st_Registration.FindAll(x => x.csSerialNumber == _registerst.csSerialNumber || x.csExternalCode == _registerst.csExternalCode);
                        if ((temp_list != null) && (temp_list.Count != 0))
                        {
                            DataCenter._st_Registration.RemoveAll(x => x.csSerialNumber == _registerst.csSerialNumber || x.csExternalCode == _registerst.csExternalCode);
                        }
                        DataCenter._st_Registration.Add(_registerst);
                        if (DataCenter._st_Registration != null)
                        {
                            // The login status file is written with true while any product in the
                            // list is still unregistered, and with false when none are.
                            List<DataCenter.st_Registration> temp_16 = DataCenter._st_Registration.FindAll(s => !s.bIsRegistered);
                            if (temp_16 != null && temp_16.Count != 0)
                            {
                                Class_Login.Create_Login_Status_File(true);
                            }
                            else
                            {
                                Class_Login.Create_Login_Status_File(false);
                            }

                            // Tells the main window to refresh, reloads product pictures and
                            // replaces this form with the completion panel. RegistryDone gets the
                            // list entry for this external code, or the new record if none is
                            // found, and errors there are ignored.
                            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Register_My_Device);
                            Class_Product.GetProduct_Pic();
                            DataCenter._MyDevice.Canvas_Main.Children.Clear();
                            DataCenter._MyDevice.grid_pop_window.Visibility = Visibility.Visible;
                            DataCenter._MyDevice.ShowRegistryComplete.Visibility = Visibility.Visible;
                            try
                            {
                                List<DataCenter.st_Registration> temp16_1 = DataCenter._st_Registration.FindAll(x => x.csExternalCode == _registerst.csExternalCode);

                                if (temp16_1 == null || temp16_1.Count == 0)
                                {
                                    DataCenter._MyDevice.RegistryDone(_registerst);
                                }
                                else
                                {
                                    DataCenter._MyDevice.RegistryDone(temp16_1[0]);
                                }

                            }
                            catch
                            { }
                            ixleRex.C_Log.Print("Complete");
                        }


                    }
                    // Reset on both outcomes once the server has answered.
                    IsAddFormHelp = false;
                }
                else
                {
                    // The server refused or did not answer, so the failure panel built in the
                    // constructor is shown.
                    ixleRex.C_Log.Print("Registration Product Fail");
                    ProductRegistration_ShowRegWarning.Visibility = Visibility.Visible;
                    IsAddFormHelp = false;
                }

                Mouse.OverrideCursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Opens a helper panel in the shared pop-up canvas: UC_Registration_Helper for this
        /// record's type when CheckProductAdd is false, UC_Registration_Helper_Category otherwise.
        /// Each helper is created once and kept in DataCenter.
        /// </summary>
        private void Search_SN_Click(object sender, RoutedEventArgs e)
        {
            ixleRex.C_Log.Print("Search SN click");

            DataCenter.st_Registration re = g_reg;

            if (Class_Login.CheckProductAdd == false)
            {
                // Built with the type seen on first use. Later calls reuse the same instance,
                // whatever re.type is.
                if (DataCenter._Registration_Helper == null) { DataCenter._Registration_Helper = new UC_Registration_Helper(re.type); }

                // A WPF element can have only one parent, so the helper is detached from where it
                // was last shown before it is added to Canvas_Main. Adding it while still attached
                // would throw.
                Panel tmp_Parent = System.Windows.Media.VisualTreeHelper.GetParent(DataCenter._Registration_Helper) as Panel;

                if (tmp_Parent != null)
                {
                    tmp_Parent.Children.Remove(DataCenter._Registration_Helper);
                }
                DataCenter._MyDevice.Canvas_Main.Children.Add(DataCenter._Registration_Helper);

                DataCenter._MyDevice.grid_pop_window.Visibility = Visibility.Visible;
            }
            else
            {
                if (DataCenter._Registration_Helper_Category == null) { DataCenter._Registration_Helper_Category = new UC_Registration_Helper_Category(); }

                Panel tmp_Parent = System.Windows.Media.VisualTreeHelper.GetParent(DataCenter._Registration_Helper_Category) as Panel;

                if (tmp_Parent != null)
                {
                    tmp_Parent.Children.Remove(DataCenter._Registration_Helper_Category);
                }
                DataCenter._MyDevice.Canvas_Main.Children.Add(DataCenter._Registration_Helper_Category);
                DataCenter._MyDevice.grid_pop_window.Visibility = Visibility.Visible;
            }
        }

        private static string Get_MAC_Address()
        {
            List<string> str1 = new List<string>();

            //Retrieve the network cards
            NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
            for (int i = 0; i < nics.Count(); i++)
            {
                if (nics[i].NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                {
                    str1.Add(nics[i].GetPhysicalAddress().ToString());
                }
            }
            return str1[0].ToString();
        }

        /// <summary>
        /// Also fires on caret moves, so the comparison with old_string limits the reset to real
        /// edits. An edit shows Grid_Mask and hides the CHK box until CheckCHK_Click runs again.
        /// Grid_Mask is tested for null in case this fires before that element is assigned.
        /// </summary>
        private void SN_SelectionChanged(object sender, RoutedEventArgs e)
        {
            Class_Login.MoveCustomCaret(sender as TextBox, this.Caret);
            if (this.Grid_Mask != null && !serial_text_enter.Text.Equals(old_string))
            {
                Grid_Mask.Visibility = Visibility.Visible;
                old_string = serial_text_enter.Text;
                chk_text_enter.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Makes the three checkboxes act as one choice: checking one unchecks the other two and
        /// records its display text and a fixed English label. When the handler runs for a box that
        /// is not checked, both stored values are cleared.
        /// </summary>
        private void Where_to_Buy_Checked(object sender, RoutedEventArgs e)
        {
            if ((sender as System.Windows.Controls.CheckBox).IsChecked == true)
            {
                tmp_where_to_buy = (sender as System.Windows.Controls.CheckBox).Content.ToString();

                if ((sender as System.Windows.Controls.CheckBox).Name.Equals("Retail_Store_checkbox"))
                {
                    Online_Shopping_checkbox.IsChecked = false;
                    _3C_Store_checkbox.IsChecked = false;
                    tmp_Azure_where_to_buy = "Retail store";
                }
                else if ((sender as System.Windows.Controls.CheckBox).Name.Equals("Online_Shopping_checkbox"))
                {
                    Retail_Store_checkbox.IsChecked = false;
                    _3C_Store_checkbox.IsChecked = false;
                    tmp_Azure_where_to_buy = "Online Shopping";
                }
                else if ((sender as System.Windows.Controls.CheckBox).Name.Equals("_3C_Store_checkbox"))
                {
                    Retail_Store_checkbox.IsChecked = false;
                    Online_Shopping_checkbox.IsChecked = false;
                    tmp_Azure_where_to_buy = "3C Store";
                }
            }
            else
            {
                tmp_where_to_buy = "";
                tmp_Azure_where_to_buy = "";
            }
        }

        /// <summary>
        /// Stores the chosen country and reloads its stores. getUserToken_stories fills
        /// Class_Login.vec_Store, which is cleared first so stores from the previous country do not
        /// remain.
        /// </summary>
        private void Country_Selection_Changed(object sender, SelectionChangedEventArgs e)
        {
            if ((sender as System.Windows.Controls.ComboBox).SelectedItem == null)
                return;

            g_country = (sender as System.Windows.Controls.ComboBox).SelectedItem.ToString();

            this.store_combobox.Items.Clear();
            Class_Login.vec_Store.Clear();
            DataCenter._api.getUserToken_stories(g_country);
            foreach (string item_data in Class_Login.vec_Store)
            {
                this.store_combobox.Items.Add(item_data);
            }
        }
        #region Warning Message
        /// <summary>
        /// Shows one message in the form's own warning panel, which stays until WarningClose_Click.
        /// </summary>
        public void Show_Warning(string text)
        {
            ProductRegistation_warning_text.Text = text;
            ProductRegistration_ShowWarning.Visibility = Visibility.Visible;
        }

        private void WarningClose_Click(object sender, RoutedEventArgs e)
        {
            ProductRegistration_ShowWarning.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Lets the user drag the currently active window by pressing on the top bar.
        /// </summary>
        private void ThumbTop_Move(object sender, MouseButtonEventArgs e)
        {
            Application.Current.Windows.OfType<Window>()
              .SingleOrDefault(x => x.IsActive).DragMove();
        }
        #endregion

        /// <summary>
        /// True when the current serial needs a CHK code. ShowChkInput sets it, HideChkInput clears
        /// it, and Submit_Click reads it to decide whether the CHK text is sent.
        /// </summary>
        bool bCheckCHK = false;
        /// <summary>
        /// Checks the serial with the server and decides whether a CHK code must be entered. A
        /// preset g_reg.chk wins outright, and blank or generic serials skip the CHK. Otherwise a
        /// cached answer is reused. A product already in the local list, or already registered by
        /// this user, closes the form, while "others" and "none" show a warning and are cached. Any
        /// remaining case is decided by the product type, and for unlisted types by the
        /// getUserToken_CheckCHK call.
        /// </summary>
        private void CheckCHK_Click(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(g_reg.chk))
            {
                // A CHK already stored on the record is shown directly, with no server query and
                // no caching.
                bCheckCHK = true;
                chk_text_enter.Text = g_reg.chk;
                chk_text_enter.Visibility = Visibility.Visible;
                Grid_Mask.Visibility = Visibility.Collapsed;
                return;
            }

            string Check_sn = "";

            // The displayed serial takes priority over the typed one.
            if (!string.IsNullOrEmpty(with_sn_number.Text))
            {
                Check_sn = with_sn_number.Text;
            }
            else if (!string.IsNullOrEmpty(serial_text_enter.Text))
            {
                Check_sn = serial_text_enter.Text;
            }

            Check_sn = Check_sn.Trim();

            // Empty serials, and those containing "default string" or "o.e.m" in any letter case,
            // are treated as generic. No CHK is asked for and nothing is cached.
            if (string.IsNullOrEmpty(Check_sn) || Check_sn.ToLower().Equals("default string") || Check_sn.ToLower().Contains("o.e.m"))
            {
                HideChkInput();
                return;
            }

            // The unedited placeholder means no serial was typed, so nothing changes.
            if (Check_sn == (string)this.FindResource("T_Enter_SN"))
                return;

            // 確認是否有快取
            if (_checkCHKCache.ContainsKey(Check_sn))
            {
                // Cached outcome: "others" and "none" repeat their warning without a new query;
                // otherwise IsChecked decides whether the CHK box is shown.
                CheckRecord tmp_Record = _checkCHKCache[Check_sn];

                if (tmp_Record.Status == "others")
                {
                    Show_Warning((string)this.TryFindResource("T_Registration_Product_AlreadyRegist"));
                }
                else if (tmp_Record.Status == "none")
                {
                    Show_Warning((string)this.TryFindResource("T_Enter_ValidSN"));
                }
                else if (tmp_Record.IsChecked)
                {
                    ShowChkInput();
                }
                else
                {
                    HideChkInput();
                }

                ixleRex.C_Log.Print("_checkCHKCache : " + string.Format("{0} / {1} / {2}", tmp_Record.SN, tmp_Record.IsChecked.ToString(), tmp_Record.Status));

                return;
            }

            // 檢查Product ID是否已被註冊
            if (!string.IsNullOrEmpty(Check_sn))
            {
                // 如果在我的寶貝裡已經存在
                List<DataCenter.st_Registration> st_Registration_ = DataCenter._st_Registration.FindAll(x => x.csSerialNumber == Check_sn || x.csExternalCode == Check_sn);
                // Only the first match's flag is checked. If that match is registered, the form is
                // closed through DataCenter._MyDevice, which also shows the warning.
                if (st_Registration_.Count != 0 && st_Registration_[0].bIsRegistered)
                {
                    ixleRex.C_Log.Print("CheckCHK_Click : The Product is already registered in DB");
                    DataCenter._MyDevice.Show_Warning((string)this.TryFindResource("T_Registration_Product_AlreadyRegist"));
                    DataCenter._MyDevice.Canvas_Main.Children.Clear();
                    DataCenter._MyDevice.grid_pop_window.Visibility = Visibility.Visible;
                    return;
                }

                // The server answers "self" when this user already registered the product. The
                // form is then closed and the device lists are rebuilt, and a "self" answer is not
                // cached.
                string result = Class_Login.CheckRegistrationStatus(Check_sn);
                ixleRex.C_Log.Print("CheckRegistrationStatus:" + result);
                if (result == "self")
                {
                    ixleRex.C_Log.Print("CheckCHK_Click : The Product is already registered in PELRAVEL Web");
                    DataCenter._MyDevice.Show_Warning((string)this.TryFindResource("T_Registration_Product_AlreadyRegist"));
                    DataCenter._MyDevice.Canvas_Main.Children.Clear();
                    DataCenter._MyDevice.stack_registeration.Children.Clear();
                    DataCenter._MyDevice.stack_device.Children.Clear();
                    DataCenter._MyDevice.Devicer_UI();
                    return;
                }
                else if (result == "others")
                {
                    ixleRex.C_Log.Print("CheckCHK_Click : The Product is already registered by Others");
                    Show_Warning((string)this.TryFindResource("T_Registration_Product_AlreadyRegist"));
                    AddNewRecord(Check_sn, false, "others");
                    return;
                }
                else if (result == "none")
                {
                    Show_Warning((string)this.TryFindResource("T_Enter_ValidSN"));
                    AddNewRecord(Check_sn, false, "none");
                    return;
                }
            }

            // CHK 需求判定
            if (g_reg.type == DataCenter.REGISTER_PRODUCT_TYPE.VGA)
            {
                // VGA cards with both an external code and a serial skip the CHK. Other VGA cases
                // leave bCheckCHK and the CHK box as they were.
                if (!string.IsNullOrEmpty(g_reg.csExternalCode) && !string.IsNullOrEmpty(g_reg.csSerialNumber))
                {
                    HideChkInput();
                }
            }
            else if (g_reg.type == DataCenter.REGISTER_PRODUCT_TYPE.MB || g_reg.type == DataCenter.REGISTER_PRODUCT_TYPE.NB || g_reg.type == DataCenter.REGISTER_PRODUCT_TYPE.DESKTOP || g_reg.type == DataCenter.REGISTER_PRODUCT_TYPE.AIO)
            {
                // These types never require a CHK here.
                HideChkInput();
            }
            else//其他產品
            {
                //API連結中，填寫Product ID或SN
                pelravel_member_user_token api_get_CHK_token = DataCenter._api.getUserToken_CheckCHK(Check_sn);

                // A failed query counts as no CHK needed; otherwise the server's is_chk flag
                // decides.
                if (api_get_CHK_token == null)
                {
                    HideChkInput();
                }
                else
                {
                    if (api_get_CHK_token.data.is_chk)
                    {
                        ShowChkInput();
                    }
                    else
                    {
                        HideChkInput();
                    }
                }
            }
            // Caches the decision under the trimmed serial with an empty status, so the next click
            // on the same serial takes the cached path.
            AddNewRecord(Check_sn, bCheckCHK, "");
        }

        /// <summary>
        /// Shows the CHK box together with Grid_Mask. Chk_text_enter_SelectionChanged lifts the
        /// mask once a real CHK is typed.
        /// </summary>
        private void ShowChkInput()
        {
            bCheckCHK = true;
            chk_text_enter.Visibility = Visibility.Visible;
            Grid_Mask.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Clears the CHK requirement and hides both the box and Grid_Mask.
        /// </summary>
        private void HideChkInput()
        {
            bCheckCHK = false;
            chk_text_enter.Visibility = Visibility.Collapsed;
            Grid_Mask.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// One cached CheckCHK_Click result per serial. Status "others" or "none" marks a serial
        /// that cannot be registered, and an empty Status means IsChecked holds the CHK decision.
        /// </summary>
        public struct CheckRecord
        {
            /// <summary>
            /// 存放SN或ProductID，依據檢查的字眼傳入
            /// </summary>
            public string SN { get; set; }
            /// <summary>
            /// 傳出CHK查詢結果，True表示該SN/Product ID有提供CHK
            /// </summary>
            public bool IsChecked { get; set; }
            /// <summary>
            /// 記錄該組SN/Product ID是否已透過本案件註冊過或被其他人註冊
            /// 值域為self、others、none，依照MSI API註冊的方式不同而有各異的值
            /// </summary>
            public string Status { get; set; }
        }

        /// <summary>
        /// Display row for a product: registration fields plus the RadioButton, margin, style and
        /// name used to show it.
        /// </summary>
        public class ProductItem
        {
            public int ID { get; set; }
            public int type { get; set; }
            public string csProductName { get; set; }
            public string csProductPicPath { get; set; }
            public string csSerialNumber { get; set; }
            public string csExternalCode { get; set; }
            public string csPurchaseDate { get; set; }
            public string csWhere_to_buy { get; set; }
            public string csStore { get; set; }
            public System.Windows.Controls.RadioButton radioBtn { get; set; }
            public Thickness Margin { get; set; }
            public Style UIStyle { get; set; }
            public string CName { get; set; }
        }

        /// <summary>
        /// CHK results keyed by trimmed serial. AddNewRecord fills it, and unload and close clear
        /// it, so answers are not kept across separate openings of the form.
        /// </summary>
        private readonly Dictionary<string, CheckRecord> _checkCHKCache = new Dictionary<string, CheckRecord>();

        /// <summary>
        /// 將檢查的結果加入快取，以避免重複發出API查詢CHK
        /// </summary>
        private void AddNewRecord(string sn, bool chk, string status)
        {
            CheckRecord tmp_Record = new CheckRecord() { SN = sn, IsChecked = chk, Status = status };

            // The indexer overwrites an existing key, so recording the same serial twice replaces
            // the entry instead of throwing, as Dictionary.Add would.
            _checkCHKCache[sn] = tmp_Record;

            return;
        }

        /// <summary>
        /// Lifts Grid_Mask only while the CHK box holds text that is neither empty nor the "Please
        /// enter CHK" placeholder. It uses this class's MoveCustomCaret rather than the Class_Login
        /// one.
        /// </summary>
        private void Chk_text_enter_SelectionChanged(object sender, RoutedEventArgs e)
        {
            MoveCustomCaret(sender as TextBox, this.Caret2);
            if (this.Grid_Mask != null)
            {
                if (chk_text_enter.Text != "Please enter CHK" && !string.IsNullOrEmpty(chk_text_enter.Text))
                {
                    Grid_Mask.Visibility = Visibility.Collapsed;
                }
                else
                {
                    Grid_Mask.Visibility = Visibility.Visible;
                }
            }
        }
        /// <summary>
        /// Placeholder pattern using the literal "Please enter CHK", which
        /// Chk_text_enter_SelectionChanged also compares against.
        /// </summary>
        private void Chk_text_enter_GotFocus(object sender, RoutedEventArgs e)
        {
            MoveCustomCaret(sender as TextBox, this.Caret2);
            Caret2.Visibility = Visibility.Visible;

            if (chk_text_enter.Text == "Please enter CHK")
            {
                chk_text_enter.Text = "";
                chk_text_enter.Foreground = System.Windows.Application.Current.Resources["Style_MyDevice_Color_Caret"] as SolidColorBrush;
            }
        }
        private void Chk_text_enter_LostFocus(object sender, RoutedEventArgs e)
        {
            Caret2.Visibility = Visibility.Collapsed;
            if (chk_text_enter.Text == "")
            {
                chk_text_enter.Text = "Please enter CHK";
                chk_text_enter.Foreground = System.Windows.Application.Current.Resources["Style_MyDevice_Color_TextBox_Foreground"] as SolidColorBrush;
            }
        }

        /// <summary>
        /// Places a custom caret Border over a Canvas-positioned TextBox, at the character index of
        /// the real caret, clamped between 20 and the right edge. For example, Width 300 and right
        /// padding 10 give a limit of 289, so a caret at x=350 is drawn at 289 plus the box's left
        /// margin and Canvas.Left. A caret at x=8 is drawn at 20 plus the same offsets.
        /// </summary>
        public static void MoveCustomCaret(TextBox textbox, Border Caret)
        {
            double TextBoxPaddingRight = textbox.Padding.Right;
            Point CharPosition = textbox.GetRectFromCharacterIndex(textbox.CaretIndex).Location;
            Thickness CreationMargin = textbox.Margin;
            double Top = Canvas.GetTop(textbox);
            double Left = CharPosition.X + CreationMargin.Left + Canvas.GetLeft(textbox);

            // GetRectFromCharacterIndex can return Rect.Empty, whose X is infinity, when the text
            // has no layout yet. The caret is then left where it was.
            if (!Double.IsInfinity(CharPosition.X))
            {
                if (CharPosition.X < 20)
                {
                    Caret.Margin = new Thickness(CreationMargin.Left + 20 + Canvas.GetLeft(textbox),
                        CreationMargin.Top + Canvas.GetTop(textbox),
                        0, 0);
                }
                else if (CharPosition.X > (textbox.Width - TextBoxPaddingRight - 1))
                {
                    Caret.Margin = new Thickness((textbox.Width - TextBoxPaddingRight - 1) + CreationMargin.Left + Canvas.GetLeft(textbox),
                        CreationMargin.Top + Canvas.GetTop(textbox),
                        0, 0);
                }
                else
                {
                    Caret.Margin = new Thickness(CharPosition.X + CreationMargin.Left + Canvas.GetLeft(textbox),
                        CreationMargin.Top + Canvas.GetTop(textbox),
                        0, 0);
                }
            }
        }

        /// <summary>
        /// Hides the registration-failure panel shown after a rejected submit.
        /// </summary>
        private void WarningRegClose_Click(object sender, RoutedEventArgs e)
        {
            ProductRegistration_ShowRegWarning.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Keeps the custom caret on the store box in step with the real caret.
        /// </summary>
        private void Store_SelectionChanged(object sender, RoutedEventArgs e)
        {
            Class_Login.MoveCustomCaret(sender as TextBox, this.Caret1);
        }
        /// <summary>
        /// Lets the user choose one receipt image. The chosen path is shown in
        /// selectfile_textblock, which Submit_Click reads as the file to send, and the text colour
        /// changes to mark a real value. Cancelling leaves the previous choice.
        /// </summary>
        private void SelectFile_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog fileDialog = new Microsoft.Win32.OpenFileDialog
            {
                Title = "",
                Filter = "Image Files (*.jpg;*.png;*.jpeg;*.JPG;*.PNG;*.jfif;*.webp;*.dng)|*.jpg;*.png;*.jpeg;*.JPG;*.PNG;*.jfif;*.webp;*.dng",
                Multiselect = false,
            };
            if (fileDialog.ShowDialog() == true)
            {
                string filename = fileDialog.FileName;
                this.selectfile_textblock.Text = filename;
                this.selectfile_textblock.Foreground = System.Windows.Application.Current.Resources["Style_MyDevice_Color_Caret"] as SolidColorBrush;
            }
        }
        /// <summary>
        /// Placeholder pattern for the China-only detail fields. Submit_Click rejects any of them
        /// still showing its resource text.
        /// </summary>
        private void FirstName_Got_Focus(object sender, RoutedEventArgs e)
        {
            if (firstname_textbox.Text == (string)this.FindResource("T_String_FirstName"))
            {
                firstname_textbox.Text = "";
                firstname_textbox.Foreground = System.Windows.Application.Current.Resources["Style_MyDevice_Color_Caret"] as SolidColorBrush;
            }
        }
        private void FirstName_Lost_Focus(object sender, RoutedEventArgs e)
        {
            if (firstname_textbox.Text == "")
            {
                firstname_textbox.Text = (string)this.FindResource("T_String_FirstName");
                firstname_textbox.Foreground = System.Windows.Application.Current.Resources["Style_MyDevice_Color_TextBox_Foreground"] as SolidColorBrush;
            }
        }

        private void LastName_Got_Focus(object sender, RoutedEventArgs e)
        {
            if (lastname_textbox.Text == (string)this.FindResource("T_String_LastName"))
            {
                lastname_textbox.Text = "";
                lastname_textbox.Foreground = System.Windows.Application.Current.Resources["Style_MyDevice_Color_Caret"] as SolidColorBrush;
            }
        }
        private void LastName_Lost_Focus(object sender, RoutedEventArgs e)
        {
            if (lastname_textbox.Text == "")
            {
                lastname_textbox.Text = (string)this.FindResource("T_String_LastName");
                lastname_textbox.Foreground = System.Windows.Application.Current.Resources["Style_MyDevice_Color_TextBox_Foreground"] as SolidColorBrush;
            }
        }

        private void Address_Got_Focus(object sender, RoutedEventArgs e)
        {
            if (address_textbox.Text == (string)this.FindResource("T_Enter_address"))
            {
                address_textbox.Text = "";
                address_textbox.Foreground = System.Windows.Application.Current.Resources["Style_MyDevice_Color_Caret"] as SolidColorBrush;
            }
        }

        private void Address_Lost_Focus(object sender, RoutedEventArgs e)
        {
            if (address_textbox.Text == "")
            {
                address_textbox.Text = (string)this.FindResource("T_Enter_address");
                address_textbox.Foreground = System.Windows.Application.Current.Resources["Style_MyDevice_Color_TextBox_Foreground"] as SolidColorBrush;
            }
        }
        private void Phone_Got_Focus(object sender, RoutedEventArgs e)
        {
            if (telephone_textbox.Text == (string)this.FindResource("T_Enter_telephone"))
            {
                telephone_textbox.Text = "";
                telephone_textbox.Foreground = System.Windows.Application.Current.Resources["Style_MyDevice_Color_Caret"] as SolidColorBrush;
            }
        }

        private void Phone_Lost_Focus(object sender, RoutedEventArgs e)
        {
            if (telephone_textbox.Text == "")
            {
                telephone_textbox.Text = (string)this.FindResource("T_Enter_telephone");
                telephone_textbox.Foreground = System.Windows.Application.Current.Resources["Style_MyDevice_Color_TextBox_Foreground"] as SolidColorBrush;
            }
        }

        /// <summary>
        /// Goes back from the China details page to the main form. The details already typed are
        /// kept.
        /// </summary>
        private void Prev_Click(object sender, RoutedEventArgs e)
        {
            China_canvas.Visibility = Visibility.Collapsed;
            Detail_canvas.Visibility = Visibility.Visible;
            prev_button.Visibility = Visibility.Collapsed;
        }

    }
}
