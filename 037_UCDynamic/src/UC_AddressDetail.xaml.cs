/*
 * Collects state, city, zip code and address for account registration; the text boxes show
 * resource placeholder text while empty. Loading resets the fields, fills the state list for the
 * account's country and builds the terms and privacy links. Submit checks the network, then checks
 * each field in order, writing accepted values into the shared Class_Login._st_Account and
 * stopping at the first problem with a warning. When all checks pass, it moves the shared
 * UC_EdmAccount into a canvas chosen by EnterLogin and Class_Login.cmd_JoinNow. btn_OK_Click
 * closes the login popup and installs a new UC_MyDevice, adding a product registration view while
 * registrations remain open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Navigation;
using System.Management;
using Newtonsoft.Json;
using System.Security.Cryptography;
using System.Runtime.Serialization.Json;
using ixleRex;
using System.Diagnostics;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_AddressDetail.xaml 
    /// </summary>
    public partial class UC_AddressDetail : UserControl
    {
        /// <summary>
        /// Passed unchanged to UC_EdmAccount when Submit_Click first creates that control.
        /// </summary>
        private string g_source;
        private string g_source_id;
        /// <summary>
        /// Decides where Submit_Click places the next control and which canvas Prev_Click removes
        /// from.
        /// </summary>
        private bool EnterLogin = false;

        public UC_AddressDetail(string source, string source_id, bool bEnterLogin)
        {
            InitializeComponent();

            g_source = source;
            g_source_id = source_id;
            EnterLogin = bEnterLogin;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Every load starts from placeholders and no selected state, so text from an earlier
            // showing of this control is not kept on screen.
            clear();

            if (Class_Login._st_Account.csCountry.Equals("United States"))
            {
                // The list is rebuilt only when it is empty or was filled for another country, as
                // recorded in Tag. Because of the || short-circuit, Tag is read only when items
                // already exist. For other countries the list is left as it is.
                if ((state_box.Items.Count == 0 || state_box.Tag.ToString() != "USA"))
                {
                    state_box.Items.Clear();
                    // The state names are read from Class_Login.vec_State_UnitedStates immediately
                    // after this call returns.
                    DataCenter._api.getUserToken_State("United States");
                    state_box.Tag = "USA";
                    foreach (Class_Login.st_State item in Class_Login.vec_State_UnitedStates)
                    {
                        state_box.Items.Add(item.csName);
                    }
                }
            }
            else if (Class_Login._st_Account.csCountry.Equals("Canada"))
            {
                if ((state_box.Items.Count == 0 || state_box.Tag.ToString() != "Canada"))
                {
                    state_box.Items.Clear();
                    DataCenter._api.getUserToken_State("Canada");
                    state_box.Tag = "Canada";

                    foreach (Class_Login.st_State item in Class_Login.vec_State_Canada)
                    {
                        state_box.Items.Add(item.csName);
                    }
                }
            }

            // The link text, target and style all come from resources, and both links share one
            // navigation handler.
            Hyperlink hyperlinkTerms = new Hyperlink(new Run(TryFindResource("T_String_ReadTerms_Terms") as string))
            {
                NavigateUri = new Uri(TryFindResource("T_MD_terms_of_use_URL") as string),               
            };
            hyperlinkTerms.Style = TryFindResource("Style_Hyperlink_CreateAccount_Success_Terms_Policy") as Style;
            hyperlinkTerms.RequestNavigate += Terms_Policy_Hyperlink_RequestNavigate;

            Hyperlink hyperlinkPolicy = new Hyperlink(new Run(TryFindResource("T_String_ReadTerms_Policy") as string))
            {
                NavigateUri = new Uri(TryFindResource("T_MD_PrivacyPolicy_URL") as string),             
            };
            hyperlinkPolicy.Style = TryFindResource("Style_Hyperlink_CreateAccount_Success_Terms_Policy") as Style;
            hyperlinkPolicy.RequestNavigate += Terms_Policy_Hyperlink_RequestNavigate;

            // Inlines are cleared first so a repeated Loaded event does not append a second set.
            // The result reads: terms link, separator text, policy link.
            text_terms.Inlines.Clear();
            text_terms.Inlines.Add(hyperlinkTerms);

            TextBlock texttest = new TextBlock();
            String tempand = TryFindResource("T_String_ReadTerms_2") as String;
            // Spaces on both sides keep the separator text from running into the links.
            texttest.Text = " " + tempand + " ";
            texttest.Style = TryFindResource("Style_TextBlock_CreateAccount_Keyin") as Style;

            text_terms.Inlines.Add(texttest);
            text_terms.Inlines.Add(hyperlinkPolicy);

        }

        private void AddressDetail_Close_Click(object sender, RoutedEventArgs e)
        {
            ixleRex.C_Log.Print("AddressDetail Close click");
            DataCenter._W_RegisterPopContent.Close_Window();
        }

        private void Submit_Click(object sender, RoutedEventArgs e)
        {
            ixleRex.C_Log.Print("AddressDetail submit click");
            // error makes each later check run only while every earlier one has passed, so only
            // the first problem is shown.
            bool error = false;

            //Network fail
            if (!Class_Login.Check_Internet_Conn())
            {
                // With no connection, nothing is validated or stored.
                ixleRex.C_Log.Print("NoNetwork");
                Show_Warning(TryFindResource("T_String_No_Network") as string);
                error = true;
                return;
            }


           

            if (!error)
            {
                if (state_box.SelectedItem == null)
                {
                    ixleRex.C_Log.Print("State is not selected");
                    Show_Warning(FindResource("T_Enter_state") as string);
                    error = true;
                }
                else
                {
                    // Values are copied into the shared account as each check passes, so a later
                    // failure leaves the earlier fields already stored.
                    Class_Login._st_Account.csState = state_box.SelectedItem.ToString();
                }
            }


            if (!error)
            {
                Class_Login._st_Account.csCity = city_textbox.Text;
                // Text equal to the placeholder counts as empty, because the placeholder is put
                // back when an empty box loses focus. The account field is then reset to an empty
                // string.
                if (Class_Login._st_Account.csCity == "" ||
                    Class_Login._st_Account.csCity == (FindResource("T_Enter_city") as string))
                {
                    Class_Login._st_Account.csCity = "";
                    ixleRex.C_Log.Print("City empty");
                    Show_Warning(FindResource("T_Enter_city") as string);
                    error = true;
                }
            }

            if (!error)
            {
                Class_Login._st_Account.csZipcode = zipcode_textbox.Text;
                // Same placeholder-as-empty rule as for the city.
                if (Class_Login._st_Account.csZipcode == "" ||
                    Class_Login._st_Account.csZipcode == (FindResource("T_Enter_zipcode") as string))
                {
                    Class_Login._st_Account.csZipcode = "";
                    ixleRex.C_Log.Print("Zip code empty");
                    Show_Warning(FindResource("T_Enter_zipcode") as string);
                    error = true;
                }
            }

            if (!error)
            {
                Class_Login._st_Account.csAddress = address_textbox.Text;
                if (Class_Login._st_Account.csAddress == "" ||
                    Class_Login._st_Account.csAddress == (FindResource("T_Enter_address") as string))
                {
                    Class_Login._st_Account.csAddress = "";
                    ixleRex.C_Log.Print("Address empty");
                    Show_Warning(FindResource("T_Enter_address") as string);
                    error = true;
                }
            }

            if (!error)
            {
                // _EdmAccount is one shared instance. It is taken off the login canvas, created
                // only if it does not exist yet (so arguments from its first creation stay), then
                // detached from any Panel parent, because WPF throws when an element that already
                // has a parent is added to another panel.
                if (DataCenter._RegisterLogin.Canvas_Main.Children.Contains(Class_Login._EdmAccount))
                {
                    DataCenter._RegisterLogin.Canvas_Main.Children.Remove(Class_Login._EdmAccount);
                }

                if (null == Class_Login._EdmAccount)
                {
                    Class_Login._EdmAccount = new UC_EdmAccount(true, g_source, g_source_id, this.EnterLogin);
                }

                var parent = VisualTreeHelper.GetParent(Class_Login._EdmAccount) as Panel;
                if (parent != null)
                {
                    parent.Children.Remove(Class_Login._EdmAccount);
                }

                // EnterLogin puts the control on the login canvas, and exceptions from that add
                // are caught and ignored. Otherwise cmd_JoinNow picks the create container, or the
                // welcome canvas when it is false.
                if (this.EnterLogin)
                {
                    try
                    {
                        DataCenter._RegisterLogin.Canvas_Main.Children.Add(Class_Login._EdmAccount);
                    }
                    catch
                    {
                    }

                }
                else
                {
                    if (Class_Login.cmd_JoinNow)
                    {
                        Class_Login._Container.Canvas_Main_Create.Children.Add(Class_Login._EdmAccount);
                    }
                    else
                    {
                        DataCenter._Welcome.Canvas_Main.Children.Add(Class_Login._EdmAccount);
                    }
                }
            }
        }

        /// <summary>
        /// Reapplies the brushes: a field still showing its placeholder gets the placeholder
        /// foreground, and any other text gets the caret colour.
        /// </summary>
        public void ColorChange()
        {
            if (city_textbox.Text == FindResource("T_Enter_city") as string)
            {
                city_textbox.Foreground = Application.Current.Resources["Style_MyDevice_Color_TextBox_Foreground"] as SolidColorBrush;
            }
            else
            {
                city_textbox.Foreground = Application.Current.Resources["Style_MyDevice_Color_Caret"] as SolidColorBrush;
            }

            if (zipcode_textbox.Text == FindResource("T_Enter_zipcode") as string)
            {
                zipcode_textbox.Foreground = Application.Current.Resources["Style_MyDevice_Color_TextBox_Foreground"] as SolidColorBrush;
            }
            else
            {
                zipcode_textbox.Foreground = Application.Current.Resources["Style_MyDevice_Color_Caret"] as SolidColorBrush;
            }

            if (address_textbox.Text == FindResource("T_Enter_address") as string)
            {
                address_textbox.Foreground = Application.Current.Resources["Style_MyDevice_Color_TextBox_Foreground"] as SolidColorBrush;
            }
            else
            {
                address_textbox.Foreground = Application.Current.Resources["Style_MyDevice_Color_Caret"] as SolidColorBrush;
            }


        }


        private void State_Selection_Changed(object sender, SelectionChangedEventArgs e)
        {

            // A null selection, such as the one clear() sets, is ignored, so csState keeps its
            // last value.
            if ((sender as ComboBox).SelectedItem == null)
            {
                return;
            }

            // The state is stored as soon as the selection changes, not only on Submit.
            Class_Login._st_Account.csState = (sender as ComboBox).SelectedItem.ToString();
        }

        /// <summary>
        /// Each Got_Focus and Lost_Focus pair implements placeholder text. On focus, the custom
        /// caret is moved to the box and shown, and the placeholder is removed so typing starts
        /// from an empty box.
        /// </summary>
        private void City_Got_Focus(object sender, RoutedEventArgs e)
        {
            //--- Custom caret
            Class_Login.MoveCustomCaret((sender as TextBox), Caret);
            Caret.Visibility = Visibility.Visible;
            //--

            if (city_textbox.Text == FindResource("T_Enter_city") as string)
            {
                city_textbox.Text = "";

                city_textbox.Foreground = Application.Current.Resources["Style_MyDevice_Color_Caret"] as SolidColorBrush;

            }
        }
        /// <summary>
        /// When an empty box loses focus, the placeholder and its brush come back. Text typed to
        /// match the placeholder exactly is treated as empty by Submit_Click.
        /// </summary>
        private void City_Lost_Focus(object sender, RoutedEventArgs e)
        {
            //--- Custom caret
            Caret.Visibility = Visibility.Collapsed;
            //--

            if (city_textbox.Text == "")
            {
                city_textbox.Text = FindResource("T_Enter_city") as string;

                city_textbox.Foreground = Application.Current.Resources["Style_MyDevice_Color_TextBox_Foreground"] as SolidColorBrush;
                return;
            }

        }


        /// <summary>
        /// Same placeholder handling as City_Got_Focus, for the zip code box.
        /// </summary>
        private void ZipCode_Got_Focus(object sender, RoutedEventArgs e)
        {
            //--- Custom caret
            Class_Login.MoveCustomCaret((sender as TextBox), Caret);
            Caret.Visibility = Visibility.Visible;
            //--

            if (zipcode_textbox.Text == FindResource("T_Enter_zipcode") as string)
            {
                zipcode_textbox.Text = "";

                zipcode_textbox.Foreground = Application.Current.Resources["Style_MyDevice_Color_Caret"] as SolidColorBrush;

            }
        }
        private void ZipCode_Lost_Focus(object sender, RoutedEventArgs e)
        {
            //--- Custom caret
            Caret.Visibility = Visibility.Collapsed;
            //--

            if (zipcode_textbox.Text == "")
            {
                zipcode_textbox.Text = FindResource("T_Enter_zipcode") as string;


                zipcode_textbox.Foreground = Application.Current.Resources["Style_MyDevice_Color_TextBox_Foreground"] as SolidColorBrush;
                return;
            }

        }


        /// <summary>
        /// Same placeholder handling as City_Got_Focus, for the address box.
        /// </summary>
        private void Address_Got_Focus(object sender, RoutedEventArgs e)
        {
            //--- Custom caret
            Class_Login.MoveCustomCaret((sender as TextBox), Caret);
            Caret.Visibility = Visibility.Visible;
            //--

            if (address_textbox.Text == FindResource("T_Enter_address") as string)
            {
                address_textbox.Text = "";


                address_textbox.Foreground = Application.Current.Resources["Style_MyDevice_Color_Caret"] as SolidColorBrush;

            }
        }
        private void Address_Lost_Focus(object sender, RoutedEventArgs e)
        {
            //--- Custom caret
            Caret.Visibility = Visibility.Collapsed;
            //--

            if (address_textbox.Text == "")
            {
                address_textbox.Text = FindResource("T_Enter_address") as string;


                address_textbox.Foreground = Application.Current.Resources["Style_MyDevice_Color_TextBox_Foreground"] as SolidColorBrush;
                return;
            }

        }

        /// <summary>
        /// Removes the shared Class_Login._AddressDetail instance, which need not be this object.
        /// It is removed from the create container when cmd_JoinNow is set; otherwise from the
        /// login canvas if EnterLogin is set, or from the welcome canvas if not.
        /// </summary>
        private void Prev_Click(object sender, RoutedEventArgs e)
        {
            if (EnterLogin)
            {
                if (Class_Login.cmd_JoinNow)
                {
                    Class_Login._Container.Canvas_Main_Create.Children.Remove(Class_Login._AddressDetail);
                }
                else
                {
                    DataCenter._RegisterLogin.Canvas_Main.Children.Remove(Class_Login._AddressDetail);
                }
            }
            else
            {
                if (Class_Login.cmd_JoinNow)
                {
                    Class_Login._Container.Canvas_Main_Create.Children.Remove(Class_Login._AddressDetail);
                }
                else
                {
                    DataCenter._Welcome.Canvas_Main.Children.Remove(Class_Login._AddressDetail);
                }
            }
        }

        private void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            ShowCreateSuccess.Visibility = Visibility.Hidden;

            //check owner or not
            List<DataCenter.st_Registration> vecBundle = DataCenter._st_Registration.FindAll(s => s.bIsRegistered == true);

            // The two FindAll calls split the same list into registered and unregistered entries.
            DataCenter._notRegister = DataCenter._st_Registration.FindAll(s => s.bIsRegistered == false);

            // Because the two lists split one list, the counts differ exactly when _notRegister
            // has items, so _notRegister[0] is valid here. An empty registration list gives 0 == 0
            // and just closes the popup window.
            if (vecBundle.Count != DataCenter._st_Registration.Count)
            {
                DataCenter._Product_Registration = new UC_Product_Registration(DataCenter._notRegister[0], false);
            }
            else
            {
                DataCenter._W_RegisterPopContent.Close_Window();
            }


            // The login popup is reset: its canvas is emptied, the popup grid hidden and Pop_Login
            // shown again.
            Class_Login.Popup_flag = false;

            //close login window            
            DataCenter._RegisterLogin.Canvas_Main.Children.Clear();             
            DataCenter._RegisterLogin.grid_pop_window.Visibility = Visibility.Hidden;
            DataCenter._RegisterLogin.Pop_Login.Visibility = Visibility.Visible;



            clear();
            // A new UC_MyDevice replaces the old one. The registration view is added to the new
            // instance below.
            DataCenter._MyDevice = new UC_MyDevice(false);
            // The registration view created above is added only now, to the new instance's canvas,
            // after ReplaceUC has installed the instance and its loading indicator has been
            // hidden.
            DataCenter._MyDevice.Devicer_UI();

            //Use the method of replacing user controls
            Class_Login._Container.ReplaceUC(DataCenter._MyDevice);

            DataCenter._MyDevice.SetLoadingTransform(Visibility.Collapsed);

            if (vecBundle.Count != DataCenter._st_Registration.Count)
            {
                DataCenter._MyDevice.Canvas_Main.Children.Clear();
                DataCenter._MyDevice.Canvas_Main.Children.Add(DataCenter._Product_Registration);

                DataCenter._MyDevice.grid_pop_window.Visibility = Visibility.Visible;
            }

        }

        private void AddressDetail_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // Keeps the custom caret aligned with the text box's selection as it moves.
            Class_Login.MoveCustomCaret((sender as TextBox), Caret);
        }

        private void Terms_Policy_Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                // Passes the link's URI to Process.Start; any exception is caught and ignored,
                // leaving the control as it was.
                Process.Start(e.Uri.ToString());
            }
            catch { }
        }

        /// <summary>
        /// Each call replaces the previous text, and the warning stays visible until
        /// WarningClose_Click hides it.
        /// </summary>
        public void Show_Warning(string text)
        {           
            AddressDetail_warning_text.Text = text;
            AddressDetail_ShowWarning.Visibility = Visibility.Visible;
        }

        private void WarningClose_Click(object sender, RoutedEventArgs e)
        {
            AddressDetail_ShowWarning.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Puts all three text boxes back to their placeholders with the placeholder brush and
        /// clears the state selection. Called on every load.
        /// </summary>
        public void clear()
        {
            city_textbox.Text = FindResource("T_Enter_city") as string;
            zipcode_textbox.Text = FindResource("T_Enter_zipcode") as string;
            address_textbox.Text = FindResource("T_Enter_address") as string;

            city_textbox.Foreground = Application.Current.Resources["Style_MyDevice_Color_TextBox_Foreground"] as SolidColorBrush;
            zipcode_textbox.Foreground = Application.Current.Resources["Style_MyDevice_Color_TextBox_Foreground"] as SolidColorBrush;
            address_textbox.Foreground = Application.Current.Resources["Style_MyDevice_Color_TextBox_Foreground"] as SolidColorBrush;
            state_box.SelectedItem = null;
        }
    }
}
